/*
 * Formation list entry that plays a sound and selects its player on every click, with no toggle
 * check.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerListToggleScript : MonoBehaviour
{
	public Player player;
	public Text nantokaName;
	public Image image;
	[HideInInspector]
	public FormationCtrl formationCtrl;

	public void Click()
	{
		SoundManager.instance.TapButton();
		formationCtrl.SelectPlayer(player);
	}
}
