/*
 * Swaps the sprite on this object's Image for NextBackground on request; the Image is looked up in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleBackground : MonoBehaviour
{
    private Image background;
    public Sprite NextBackground;

	// Use this for initialization
	void Start () {
	    background = GetComponent<Image>();
	}
    
    public void ChangeNextBackground()
    {
        // Start must have run first, or background is still null here.
        background.sprite = NextBackground;
    }
}
