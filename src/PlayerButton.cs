/*
 * Button for one player on the status screen that shows the name and sprite and marks starters
 * with inPt. When its toggle is on, it shows the player's equipment and details through
 * StatusCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerButton : MonoBehaviour {
	
	public Player player;

	public Image playerImage;

	public Text nameText;

	public GameObject inPt;

	private StatusCtrl statusCtrl;

	/// <summary>
	/// Initialize must run before Click, since Click uses the StatusCtrl stored here.
	/// </summary>
	public void Initialize(Player p, StatusCtrl s) {
		this.player = p;
		this.statusCtrl = s;
		DisplayName();
		SetPlayerImage();

		//すでにスタメンであればインターフェイス表示
		if(GameManager.playerManager.Starter().Exists(starter => starter.Id == p.Id)) {
			inPt.SetActive(true);
		}
	}

	public void DisplayName() {
		nameText.text = player.LocalizedName();
	}

	public void SetPlayerImage() {
		playerImage.sprite = BaseCharacter.GetSprite(player, "Players");
	}

	public void SetEquippedImage() {
		statusCtrl.DisplayEquipped(player);

	}

	public void Click()
	{
		if(gameObject.GetComponent<Toggle>().isOn) 
		{
			SetEquippedImage();
			statusCtrl.DisplayInformation(this.player);

			//メニューからフォーカスされた場合は音ならさない
			if(!statusCtrl.fromMenu)
			{
				SoundManager.instance.TapButton();
			}
		}
	}

}
