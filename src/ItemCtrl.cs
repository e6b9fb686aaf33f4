/*
 * Saves the game when the scene starts, then asks itemManager to display items.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCtrl : MonoBehaviour
{

    public DisplayItemManager itemManager;

    // Use this for initialization
    void Start()
    {
        GameManager.instance.Save();
        itemManager.DisplayItems();
    }
}
