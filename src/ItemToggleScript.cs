/*
 * List cell for one equipment item that shows its sprite and rarity background, and asks
 * DisplayItemManager to show the item when its toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemToggleScript : MonoBehaviour {

	[HideInInspector]
	public DisplayItemManager itemManager;
	public BaseEquip equip;
	public Image equipImage;
	public List<GameObject> background;
	public Image equippedPlayer;

	public void Initialize(BaseEquip e, DisplayItemManager i)
	{
		this.equip = e;
		this.itemManager = i;
		equipImage.sprite = BaseEquip.GetSprite(e);

		// Rarity 0 keeps the default look, 1 to 3 turn on the background at that index, and other
		// values are only logged.
		switch(e.Rarity)
		{
		case 0:
			break;
		case 1:
			background[1].SetActive(true);
			break;
		case 2:
			background[2].SetActive(true);
			break;
		case 3:
			background[3].SetActive(true);
			break;
		default:
			print("Unexpected");
			break;
		}

	}

	public void Display()
	{
		if(gameObject.GetComponent<Toggle>().isOn) 
		{
			itemManager.ShowItemInfo(equip);
			SoundManager.instance.TapButton();
		}
	}
}
