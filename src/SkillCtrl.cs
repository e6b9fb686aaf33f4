/*
 * Drives the skill screen: SkillToggle children, a detail panel and buttons to learn, level up or
 * equip the hero's skills. ClickSkill takes an id and an active flag, generates a fresh skill from
 * SkillDatabase, looks for the hero's learned copy and sets the button label, and ShowDescription
 * then fills the texts. ClickLevelUp checks prerequisites, levels the learned copy or the fresh
 * one, and adds it to the hero on first learn. ClickSetActiveSkill equips a learned active skill
 * and redraws the equipped markers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class SkillCtrl : MonoBehaviour
{
	// 	スキルはmoney,expのように主人公の内部データとして定義されている
	// passiveSkillかactiveSkill
	public BaseSkill selectedSkill;
	public Button levelupButton;
	public GameObject enableToggle;
	public Text skillName, description, percent, skillPoint, prerequire, spentSkillPoint, nextPercentTxt;
	private SkillDatabase skillDatabase;

	// Use this for initialization
	void Start ()
	{
		skillDatabase = gameObject.GetComponent<SkillDatabase> ();
		//最初はアクティブのなかで１番目のスキルのデータを選択しておく
		bool isFirst = true;
		// Children come back in hierarchy order, so the first child toggle is the one switched on;
		// each gets a reference back to this controller.
		var toggles = gameObject.GetComponentsInChildren<SkillToggle> ();
		foreach (var toggle in toggles) {
			toggle.skillCtrl = this;
			if (isFirst) {
				toggle.GetComponent<Toggle> ().isOn = true;
				isFirst = false;
			}
			// The isActiveSkill check stops a passive skill that shares the equipped skill's id
			// from being marked.
			if (toggle.skillId == GameManager.playerManager.Hero ().activeSkill.Id && toggle.isActiveSkill) {
				toggle.equipped.gameObject.SetActive (true);
			}
		}

		ShowCurrentSkillPoint ();
		
	}

	/// <summary>
	/// Unlike Start, this also hides the marker on every other toggle, so only the newly equipped
	/// skill stays marked.
	/// </summary>
	void ShowEnableSkill(){
		var toggles = gameObject.GetComponentsInChildren<SkillToggle> ();
		foreach (var toggle in toggles) {
			if (toggle.skillId == GameManager.playerManager.Hero().activeSkill.Id && toggle.isActiveSkill)
				toggle.equipped.gameObject.SetActive (true);
			else
				toggle.equipped.gameObject.SetActive (false);
		}
		
	}

	public void ShowCurrentSkillPoint()
	{	
		skillPoint.text = ("SP: " + GameManager.playerManager.SkillPoint);

	}

	/// <summary>
	/// Derives the active flag from the runtime type of s.
	/// </summary>
	void ClickSkill(BaseSkill s)
	{
		if (isActiveSkill (s)) {
			ClickSkill(s.Id, true);
		}
		else{
			ClickSkill(s.Id, false);
		}
	}

	// スキルの種類（active か passive）まではとれないのでisActiveで判断
	public void ClickSkill(int id,  bool isActive)
	{
		if (isActive) {
			enableToggle.SetActive (true);
			// The fresh skill stands for the selection, and FindSkill matches the hero's learned
			// one by Id only.
			selectedSkill = skillDatabase.GenerateActiveSkill( id);
			if (FindSkill( selectedSkill)==null) {
				enableToggle.SetActive (false);
				levelupButton.GetComponentInChildren<Text> ().text = LocalizeManager.FindUIText ("learn_skill");
				if (!skillDatabase.CanLearnActiveSkill (selectedSkill.Id, GameManager.playerManager.Hero ().activeSkills)) {	
				}
			} else {
				enableToggle.SetActive (true);
				levelupButton.GetComponentInChildren<Text> ().text = LocalizeManager.FindUIText ("levelup_skill");
				levelupButton.interactable = true;
			}
		} else {
			enableToggle.SetActive (false);
			selectedSkill = skillDatabase.GeneratePassiveSkill( id);
			if (FindSkill( selectedSkill)==null) {
				levelupButton.GetComponentInChildren<Text> ().text = LocalizeManager.FindUIText ("learn_skill");
				if (!skillDatabase.CanLearnPassiveSkill (selectedSkill.Id, GameManager.playerManager.Hero ().passiveSkills)) {	

				}
			} else {
				levelupButton.GetComponentInChildren<Text> ().text = LocalizeManager.FindUIText ("levelup_skill");
				levelupButton.interactable = true;

			}
		}
		ShowDescription ();
	}

	/// <summary>
	/// Searches the hero's active or passive list, chosen by the runtime type of s; null means the
	/// skill is not learned.
	/// </summary>
	BaseSkill FindSkill(BaseSkill s)
	{
		if (isActiveSkill (s)) {
			return  GameManager.playerManager.Hero ().activeSkills.FirstOrDefault (skill => skill.Id == s.Id);
		}
		else{
			return  GameManager.playerManager.Hero ().passiveSkills.FirstOrDefault (skill => skill.Id == s.Id);			
		}
	}

	bool isActiveSkill(BaseSkill s){
		// This is an exact type match, so a subclass of either type reaches the last branch and
		// counts as passive.
		if ((typeof(ActiveSkill) == s.GetType ())) {
			return true;
		}
		else if ((typeof(PassiveSkill) == s.GetType ())) {
			return false;
		}else {
			print ("Unexpected");
			return false;
		}
	}


	// 選ばれた自分のスキル情報を表示
	void ShowDescription()
	{	
		description.text = selectedSkill.LocalizeDescription ();
		skillName.text = selectedSkill.LocalizedName ();
		var learned = FindSkill (selectedSkill);
		prerequire.text = string.Empty;
		string spentPoint;
  		// A learned skill shows its current value with +level, plus the next level's cost and
  		// value, or "-" and "MAX" with an early return at top level. A skill not yet learned shows
  		// its base value, next-level cost and prerequisites.
  		if (learned != null) {
			percent.text = ConvertUprateToPercent (learned.MainAttribute ());
			skillName.text = skillName.text + "+" + learned.Level;
			var nextSL = GameManager.instance.skillLevelDatabase.FindNextSkillLevel (learned);
			if (nextSL == null) {
			// Max level
				spentSkillPoint.text = "-";
				nextPercentTxt.text = "-";
				levelupButton.GetComponentInChildren<Text> ().text = "MAX";
				return;
			}
			spentPoint = nextSL.usedSkillPoint.ToString ();
			nextPercentTxt.text = ConvertUprateToPercent (nextSL.uprate);
		} else {
			percent.text = ConvertUprateToPercent( selectedSkill.MainAttribute ());
			var nextSL = GameManager.instance.skillLevelDatabase.FindNextSkillLevel (selectedSkill);
			spentPoint = nextSL.usedSkillPoint.ToString ();
			nextPercentTxt.text = string.Empty;
			if (isActiveSkill(selectedSkill)) {
				prerequire.text = LocalizeManager.FindUIText ("prerequire_skill") + skillDatabase.PrecoditionInfoActive ( (ActiveSkill)selectedSkill);
			}else{
				prerequire.text = LocalizeManager.FindUIText ("prerequire_skill") + skillDatabase.PrecoditionInfoPassive ( (PassiveSkill)selectedSkill);
			}
		}
		spentSkillPoint.text = (spentPoint);
	}

	/// <summary>
	/// Truncates toward zero: 0.125 gives "12%", 1.5 gives "150%".
	/// </summary>
	public string ConvertUprateToPercent(double d){
		return  ((int)( d * 100) ) + "%";
	}

	// スキルアップボタンを押したとき、使われているスキルなら（selectedでなくても）ステータスに直接反映させる
	public void ClickLevelUp()
	{
		SoundManager.instance.TapButton ();
		// 前提があるか確認
		if (isActiveSkill (selectedSkill)) {
			if (!skillDatabase.CanLearnActiveSkill (selectedSkill.Id, GameManager.playerManager.Hero ().activeSkills)) {
				CommonCtrl.instance.CreateNotification ("No precondition:" + PreconditionInfo (selectedSkill) );
				return;
			}
		} else if (!skillDatabase.CanLearnPassiveSkill (selectedSkill.Id, GameManager.playerManager.Hero ().passiveSkills)) {
			CommonCtrl.instance.CreateNotification ("No precondition:" + PreconditionInfo (selectedSkill) );
			return;
		}

		// Levels the hero's learned copy if there is one, else the fresh selection, which then
		// becomes the learned object.
		var skill = FindSkill (selectedSkill);
		if (skill == null) {
			skill = selectedSkill;
		}
		var skillLevel = GameManager.instance.skillLevelDatabase.FindNextSkillLevel (skill);

		// スキルレベルアップ
		if (skill.LevelUp (skillLevel)) {
			// 装備スキルのアップの場合はplayからも参照されているのでここで変更して反映させる
			if ((isActiveSkill (skill)) && GameManager.playerManager.Hero ().activeSkill.Id == skill.Id) {
				GameManager.playerManager.Hero ().activeSkill = (ActiveSkill)skill;
			}
			// レベルが1ならスキルをplayerに追加する
			if (skill.Level == 1) {
				// Level 1 right after LevelUp means the skill was just learned, so it joins the
				// hero's list and FindSkill returns it from then on.
				if (isActiveSkill (skill)) {
					GameManager.playerManager.Hero ().activeSkills.Add ((ActiveSkill)skill);
				} else {
					GameManager.playerManager.Hero ().passiveSkills.Add ((PassiveSkill)skill);
				}
			}
		}
		// Re-selecting redraws the label and description for the new level.
		ClickSkill (skill);
		ShowCurrentSkillPoint ();
	}

	string PreconditionInfo(BaseSkill s)
	{
		if (isActiveSkill (s)) {
			return skillDatabase.PrecoditionInfoActive ( (ActiveSkill)s);		
		} else {
			return skillDatabase.PrecoditionInfoPassive ( (PassiveSkill)s);	
		}
	}

	public void ClickSetActiveSkill()
	{
		SoundManager.instance.TapButton ();
		if ((typeof(ActiveSkill) != selectedSkill.GetType ())) {
			print ("Unexpected");
		}
		Player player = GameManager.playerManager.Hero ();
		// Assigns the hero's own learned object, not the generated selection.
		var newActiveSkill = player.activeSkills.FirstOrDefault (skill => skill.Id == selectedSkill.Id);
		if (newActiveSkill == null) {
			print ("Unexpected");
		}
		player.activeSkill = newActiveSkill;
		ShowEnableSkill ();
	}
}
