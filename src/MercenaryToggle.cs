/*
 * Hire list cell that shows a candidate's required level and comma-formatted hire price, and
 * passes the player and price to HireManager when its toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MercenaryToggle : MonoBehaviour {

	public Player player;
	public Image image;
	public Text requireLevelTxt;
	/// <summary>
	/// 雇用金
	/// </summary>
	int Money { get; set; }
	public Text spentMoneyTxt;

	private HireManager hireManager;

	public void Initialize(Player p, Sprite img, HireManager f, int spentMoney) {
		player = p;
		image.sprite = img;
		hireManager = f;
		Money = spentMoney;

		requireLevelTxt.text = "必要Lv: " + p.RequiredLevel;
		spentMoneyTxt.text = "雇用金: " + Enhancer.WithComma(spentMoney);
	}

	public void Click()
	{
		if(gameObject.GetComponent<Toggle>().isOn)
		{
			hireManager.DisplayMercenaryInfo(this.player, this.Money);
		}
	}
}
