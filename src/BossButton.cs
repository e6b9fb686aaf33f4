/*
 * Handles a boss button click: stores the boss id as both the boss id and the place id in
 * GameManager, shows BOSS on the next-place banner, hides the place changer and plays the tap
 * sound.
 */
using UnityEngine;

public class BossButton : MonoBehaviour {

    private int BossId { get; set; }
    private GameObject placeChanger;

    /// <summary>
    /// Must run before any click, or placeChanger is unset.
    /// </summary>
    public void Initialize(int bossId, GameObject go)
    {
        BossId = bossId;
        placeChanger = go;
    }

	public void ClickBossButton()
	{
        GameManager.bossId = BossId;
		GameManager.placeId = BossId;
		BattleCtrl.instance.nextPlaceText.text = "BOSS";
		BattleCtrl.instance.battleInfoAnim.SetBool("NextPlace", true);
		placeChanger.SetActive(false);
        SoundManager.instance.TapButton();
    }
}
