/*
 * Skill list toggle that, when turned on, reports its skill id and kind to the SkillCtrl given
 * through SetCtrl, then plays a tap sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillToggle : MonoBehaviour {

	[HideInInspector]
	public SkillCtrl skillCtrl;

	public int skillId;
	public bool isActiveSkill;
	public Image equipped;

	public void SetCtrl(SkillCtrl s)
	{
		skillCtrl = s;
	}

	public void Click()
	{
		if(gameObject.GetComponent<Toggle>().isOn) 
		{
			skillCtrl.ClickSkill(skillId, isActiveSkill);
			SoundManager.instance.TapButton();
		}
	}
}
