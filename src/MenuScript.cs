/*
 * Menu tab handlers that act only while their toggle is on: the battle tab closes the menu window,
 * and other tabs open the given menu prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {

	public CommonCtrl commonCtrl;
	
	public void TapBattleMenu() {
		if(gameObject.GetComponent<Toggle>().isOn) 
		{
			commonCtrl.RemoveMenuWindow();
			SoundManager.instance.TapButton();
		}
	}
	
	public void TapOtherMenu(GameObject menuPrefab) {
		if(gameObject.GetComponent<Toggle>().isOn) 
		{
			commonCtrl.MoveOtherMenu(menuPrefab);
		}
	}
}
