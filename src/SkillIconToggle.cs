/*
 * Skill icon used on both the status and hire screens. Whichever Initialize overload ran decides
 * whether a tap goes to StatusCtrl or HireManager, and an icon with neither only logs. The active
 * marker shows only when the skill's exact type is ActiveSkill.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIconToggle : MonoBehaviour {
	[HideInInspector]
	public StatusCtrl statusCtrl;
	private HireManager hireManager;
	[HideInInspector]
	public BaseSkill skill;
	public Image skillIcon;
	public GameObject activeSkill;

	public void Initialize(BaseSkill s, StatusCtrl sctrl) {
		statusCtrl = sctrl;
		skill = s;
		skillIcon.sprite = s.Sprite ();
	
		if (s.GetType () == typeof(ActiveSkill)) {
			activeSkill.SetActive (true);
		}
	}

	public void Initialize(BaseSkill s, HireManager h) {
		hireManager = h;
		skill = s;
		skillIcon.sprite = s.Sprite ();
	
		if (s.GetType () == typeof(ActiveSkill)) {
			activeSkill.SetActive (true);
		}
	}

	public void Tapped() {
		if(gameObject.GetComponent<Toggle>().isOn) 
		{
			if (statusCtrl != null) {
				statusCtrl.ShowSkillInfo(skill);
			} else if (hireManager != null) {
				hireManager.ShowSkillInfo(skill);
			} else {
				print("Unexpected");
			}
		}
	}

}
