/*
 * Puts NextBackground on the assigned background Image; NextBackground is hidden from the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleScene : MonoBehaviour {

    public Image background;
    [HideInInspector]
    public Sprite NextBackground;

    public void ChangeNextBackground()
    {
        background.sprite = NextBackground;
    }
}
