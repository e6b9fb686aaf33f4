/*
 * Holds text references for a result panel and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouchiResult : MonoBehaviour
{
    public Text title;
    public Text battleNumText;
    public Text experienceTxt;
    public Text moneyText;
    public Text itemText;
}
