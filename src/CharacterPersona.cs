/*
 * Visual side of one battle character, created from the persona prefab by BattleCtrl. It scales
 * the health bar, shows skill names, and spawns hit, evade and guard effects with a damage number.
 * It also sets Animator triggers for attacks and death. The Animator is cached in Start, so the
 * trigger methods rely on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterPersona : MonoBehaviour {
	public GameObject healthbar;
	public GameObject skillPanel;
	public Image characterImage;
	public Text skillText;
	public GameObject damagedText;
	public GameObject attackedEffect;
	public GameObject evadeEffect;
	public GameObject guardEffect;
	private Animator characterAnim;

	private void Start(){
		characterAnim = this.GetComponent<Animator>();
	}
	/****************************
	 * ヘルスバーの長さを変える
	 ***************************/
	public void SetHealthbarLength(int currentHealth, int maxHealth){
		// The ratio is clamped to 0–1 before it scales the bar's x; for example, 30 of 120 HP
		// gives 0.25.
		var healthRate = (float)currentHealth / maxHealth;
		if(healthRate > 1.0f){
			healthRate = 1.0f;
		}else if(healthRate < 0.0f){
			healthRate = 0.0f;
		}
		healthbar.transform.localScale = new Vector3(healthRate, 1.0f, 1.0f);
	}
	
	/***************************
	 * ヘルスバーの長さを変える
	 **************************/
	public void SetHealthbarLength(double lengthPercent){
		// Unlike the overload above, this value is applied without clamping.
		healthbar.transform.localScale = new Vector3((float)lengthPercent, 1.0f, 1.0f);
	}

	public void DisplaySkill(ActiveSkill skill){
		skillPanel.SetActive(true);
		skillText.text = skill.LocalizedName();
		this.TriggerDisplay();
	}
	public void TriggerDisplay(){
		characterAnim.SetTrigger("Display");
	}
	public void TriggerAttacked(int damage){
		var atked = Instantiate(attackedEffect);
		atked.transform.SetParent(this.transform, false);
		DisplayDamage(damage);
	}
	/// <summary>
	/// For enemies the effect is turned 180 degrees on y and shifted 20 units on x so it faces the
	/// other way.
	/// </summary>
	public void TriggerAttackedEvade(int damage, bool isPlayer){
		var atked = Instantiate(evadeEffect);
		atked.transform.SetParent(this.transform, false);
		if(!isPlayer){
			atked.transform.Rotate(0, 180, 0);
			atked.transform.localPosition += new Vector3(20,0,0);
		}
		atked.GetComponent<Animator>().SetTrigger("Evade");
		DisplayDamage(damage);
	}
	public void TriggerAttackedGuard(int damage, bool isPlayer){
		var atked = Instantiate(guardEffect);
		atked.transform.SetParent(this.transform, false);
		if(!isPlayer){
			atked.transform.Rotate(0, 180, 0);
			atked.transform.localPosition += new Vector3(20,0,0);
		}
		atked.GetComponent<Animator>().SetTrigger("Guard");
		DisplayDamage(damage);
	}
	
	//ダメージ数値を表示する
	void DisplayDamage(int damage){
		// A new damage text object is made for each hit and parented to this character.
		var txt = Instantiate(damagedText);
		txt.GetComponent<Text>().text = damage.ToString();
		txt.transform.SetParent(this.transform, false);
	}
	public void TriggerDeath(){
		characterAnim.SetTrigger("Dead");
	}
	public void TriggerPlayerAttack(){
		// Picks one of two player attack triggers at random.
		if(Toolbox.GetRandomInt(0, 2) == 1){
			characterAnim.SetTrigger("AttackMoveIsPlayer");
		}else{
			characterAnim.SetTrigger("AttackMoveIsPlayer2");
		}
	}
	public void TriggerEnemyAttack(){
		characterAnim.SetTrigger("AttackMoveIsEnemy");
	}
}
