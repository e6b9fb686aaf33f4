/*
 * Runs the status screen for party members. InitCharacterToggle creates one toggle per player
 * under a shared group, turns the first on, and hands this controller to each PlayerButton.
 * DisplayEquipped and DisplayInformation fill the equipment icons, stats, skill icons and rename
 * handler for one player. DisplayInformation also remembers that player so ReShow can redraw it.
 * DisplayEquipByKind clears the equipment toggles and asks DisplayItemManager to list items of one
 * kind.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusCtrl : MonoBehaviour {

	// キャラクターリストのプレハブ・trans
	public GameObject characterTogglePrefab, playerListZone;
	// トグルグループ
	public ToggleGroup toggleGroup;
	// 装備中の装備画像
	public Image equippedWeaponImage, equippedArmorImage, equippedAccessoryImage, characterImage;
	// DisplayEquipのためのプレハブ
	public GameObject equipTogglePrefab;
	public Sprite defaultWeaponSprite, defaultArmorSprite, defaultAccessorySprite;
	public GameObject popupEquipPanel;
	public DisplayItemManager displayItemManager;
	public Text playerName, hp, atk, def, total, weapon, armor, accessory, skillInfo;
	public bool fromMenu = true;
	// skill用
	public GameObject skillIconTogglePrefab, skillIconToggleParent;
	// new name
	public GameObject popupNameInput;
	public InputField newNameInputField;
	public Button newNameOKButton;

	/// <summary>
	/// Only DisplayInformation sets this; ReShow depends on it, so it stays null until a player has
	/// been shown.
	/// </summary>
	private Player selectedPlayer;
	private BaseEquip.Kind selectedKind;

	void Start()
	{
		SoundManager.instance.TapButton ();
		InitCharacterToggle ();
		popupEquipPanel.SetActive (false);
		fromMenu = false;
	}

	// ステータスボタンを押すと呼ばれるメソッド
	// ステータスを更新処理はせずにshowToggleだけ作る
	public void InitCharacterToggle()
	{
		// リスト内のはじめのトグル用
		bool isFirst = true;
		foreach (var p in GameManager.playerManager.players)
		{
			// プレハブを出現させる
			var playerObject = Instantiate(characterTogglePrefab);
			// リスト下の適切な位置に表示
			playerObject.transform.SetParent(playerListZone.transform, false);
			// トグルグループに入れる（あとで一つめだけをONにする）
			playerObject.GetComponent<Toggle> ().group = toggleGroup;
			// ボタンに必要な情報を渡す
			var button = playerObject.GetComponent<PlayerButton> ();
			button.Initialize(p, this);
			if (isFirst) {
				isFirst = false;
				playerObject.GetComponent<Toggle> ().isOn = true;
			}
		}
	}
	void ShowFirstCharacter()
	{
	}

	// ステータスの再描画処理
	public void ReShow()
	{
		DisplayEquipped (selectedPlayer);
		DisplayInformation (selectedPlayer);
	}

	// 下準備として選んだキャラクターをeqippedに更新する
	public void DisplayEquipped(Player p)
	{
		// A null Image on the equipped item falls back to that slot's default sprite.
		if(p.weapon.Image != null)
			equippedWeaponImage.sprite = BaseEquip.GetSprite(p.weapon);
		else
			equippedWeaponImage.sprite = defaultWeaponSprite;
		if(p.armor.Image != null)
			equippedArmorImage.sprite = BaseEquip.GetSprite(p.armor);
		else
			equippedArmorImage.sprite = defaultArmorSprite;
		if(p.accessory.Image != null)
			equippedAccessoryImage.sprite = BaseEquip.GetSprite(p.accessory);
		else
			equippedAccessoryImage.sprite = defaultAccessorySprite;
	}

	// 選ばれたプレイヤーのステータスを表示する
	public void DisplayInformation(Player p)
	{
		selectedPlayer = p;
		string weaponName;
		// Equipment ID 0 counts as an empty slot and is shown as "None".
		if (p.weapon.ID == 0) {
			weaponName = "None";
		} else {
			weaponName = Toolbox.EquipNameWithColor (p.weapon);
		}
		string armorName;
		if (p.armor.ID == 0) {
			armorName = "None";
		} else {
			armorName = Toolbox.EquipNameWithColor (p.armor);
		}
		string accessoryName;
		if (p.accessory.ID == 0) {
			accessoryName = "None";
		} else {
			accessoryName = Toolbox.EquipNameWithColor (p.accessory);					
		}
		characterImage.sprite = BaseCharacter.GetSprite (p, "Players");
		playerName.text = (p.LocalizedName());
		hp.text = (p.TotalHP.ToString());
		atk.text = (p.TotalPower.ToString());
		def.text = (p.TotalDefence.ToString());
		total.text = (p.TotalStrength().ToString());
		weapon.text = (weaponName);
		armor.text = (armorName);
		accessory.text = (accessoryName);
		atk.text = (p.TotalPower.ToString());

		// Skill アイコンのTempを削除
		var skillIcons = GameObject.FindGameObjectsWithTag ("Temporary");
		foreach (var ob in skillIcons) {
			Destroy(ob);
		}
		var activeIcon = Instantiate(skillIconTogglePrefab);
		activeIcon.GetComponent<SkillIconToggle>().Initialize(p.activeSkill, this);
		activeIcon.transform.SetParent(skillIconToggleParent.transform, false);
		activeIcon.GetComponent<Toggle>().group = skillIconToggleParent.GetComponent<ToggleGroup>();
		// 初期状態ではアクティブスキル（一つめ）が表示されているようにする
		activeIcon.GetComponent<Toggle> ().isOn = true;
		// Passive icons follow the active one in list order, all in the parent's ToggleGroup.
		foreach (BaseSkill s in p.passiveSkills) {
			var passiveIcon = Instantiate(skillIconTogglePrefab);
			passiveIcon.GetComponent<SkillIconToggle>().Initialize(s, this);
			passiveIcon.transform.SetParent(skillIconToggleParent.transform, false);
			passiveIcon.GetComponent<Toggle>().group = skillIconToggleParent.GetComponent<ToggleGroup>();
		}

		// new name
		newNameOKButton.onClick.RemoveAllListeners ();
		// The previous listener was removed just above, so OK renames only the player shown now.
		// Names over 10 characters are refused; otherwise the current language picks whether the
		// Japanese or the default name is set. The panel redraws and the popup closes either way.
		newNameOKButton.onClick.AddListener (() => {
			if (newNameInputField.text.Length > 10) {
				CommonCtrl.instance.CreateNotification(LocalizeManager.FindUIText("error_namelength"));
			} else {
				if (LocalizeManager.Language () == "jp") {
					p.NameJp = newNameInputField.text;
				} else {
					p.Name = newNameInputField.text;
				}
			}
			DisplayInformation (p);
			popupNameInput.SetActive (false);
		});

	}

	void ChangeName(string newName){
	}

	public void ShowSkillInfo (BaseSkill s)
	{
		skillInfo.text = s.ShowInfo ();
	}


	/// <summary>
	/// Displays the equip by kind.　装備情報を表示する
	/// </summary>
	/// <param name="k">kind(weapon, armor, access).</param>
	public void DisplayEquipByKind(string k){
		
		// Removes all objects tagged "EquipToggle" before the new list is drawn, so items of the
		// previous kind don't remain.
		var equipToggles = GameObject.FindGameObjectsWithTag ("EquipToggle");
		foreach (var ob in equipToggles) {
			Destroy(ob);
		}

		// BaseEquip.DecideKind maps the string to the Kind enum kept in selectedKind.
		selectedKind = BaseEquip.DecideKind(k);
		displayItemManager.DisplayItems (selectedKind);
	}

}
