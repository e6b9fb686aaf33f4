/*
 * Popup toggle that stores one equipment item and the StatusCtrl it belongs to, and shows the
 * item's sprite once Initialize runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Equip toggle script.
/// ポップアップに表示する装備のトグル
/// </summary>

public class EquipToggleScript : MonoBehaviour {
	public BaseEquip equip;
	public StatusCtrl statusCtrl;
	public Image equipImage;

	//  初期化
	//  各装備が装備中かどうか、変えられるかドメインかどうか等の判断は各StatusControllerにまかせる
	public void Initialize(BaseEquip e, StatusCtrl s){
		equip = e;
		statusCtrl = s;
		equipImage.sprite = BaseEquip.GetSprite(e);
	}
}
