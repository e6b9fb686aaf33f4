/*
 * Store button that shows a price and name, and when clicked buys its item id through Soomla and
 * then refreshes battle stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseType : MonoBehaviour {

	public Text price;
	public Text itemName;
	private string itemId;

	public void Initialize(string p, string i, string id) {
		price.text = p;
		itemName.text = i;
		itemId = id;
	}

	public void Clicked() {
		Soomla.Store.StoreInventory.BuyItem(itemId);
		BattleCtrl.instance.InitStats();
		SoundManager.instance.TapButton();
	}

}
