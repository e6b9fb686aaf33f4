/*
 * Passive skill built from a data row with eight stat multipliers, where a multiplier of zero
 * means the skill does not touch that stat. Level-ups spend skill points and raise only the
 * nonzero multipliers, and the largest multiplier serves as the skill's main value.
 */
using UnityEngine;

public class PassiveSkill : BaseSkill {
	public PassiveSkill() { }
	
	public PassiveSkill(Entity_PassiveSkill.Param skill) {
		this.Id = skill.id;
		this.Name = skill.name;
		this.NameJp = skill.name_jp;
		this.Image = skill.image;
		this.Description = skill.description;
		this.DescriptionJp = skill.description_jp;
		this.HpMultiplier = skill.hpMultiplier;
		this.PowerMultiplier = skill.powerMultiplier;
		this.DefenceMultiplier = skill.defenceMultiplier;
		this.EvadeMultiplier = skill.evadeMultiplier;
		this.GuardMultiplier = skill.guardMultiplier;
		this.MoneyMultiplier = skill.moneyMultiplier;
		this.ExperienceMultiplier = skill.experienceMultiplier;
		this.DropRateMultiplier = skill.dropMultiplier;
	}

	public double HpMultiplier { get; set; }
	public double PowerMultiplier { get; set; }
	public double DefenceMultiplier { get; set; }
	public double GuardMultiplier { get; set; }
	public double EvadeMultiplier { get; set; }
	public double MoneyMultiplier { get; set; }
	public double ExperienceMultiplier { get; set; }
	public double DropRateMultiplier { get; set; }
	
	/// <summary>
	/// A null s means no next level exists. Every nonzero multiplier gets the same uprate, so Hp
	/// 1.2 and Power 0 with uprate 0.1 become 1.3 and 0, keeping unused stats at zero. Unlike
	/// ActiveSkill, a shortfall of points also shows a notification.
	/// </summary>
	public override bool LevelUp(SkillLevel s)
	{
		if(s == null) {
			CommonCtrl.instance.CreateNotification("Skill Level: Already Max");
			return false;
		}
		
		var currentSkillPoint = GameManager.playerManager.SkillPoint;
		if(s.usedSkillPoint <= currentSkillPoint) {
			GameManager.playerManager.SkillPoint -= s.usedSkillPoint;
			this.Level++;
			if(this.HpMultiplier != 0) {
				this.HpMultiplier += s.uprate;
			}
			if(this.PowerMultiplier != 0) {
				this.PowerMultiplier += s.uprate;
			}
			if(this.DefenceMultiplier != 0) {
				this.DefenceMultiplier += s.uprate;
			}
			if(this.ExperienceMultiplier != 0) {
				this.ExperienceMultiplier += s.uprate;
			}
			if(this.MoneyMultiplier != 0) {
				this.MoneyMultiplier += s.uprate;
			}
			if(this.DropRateMultiplier != 0) {
				this.DropRateMultiplier += s.uprate;
			}
			if(this.EvadeMultiplier != 0) {
				this.EvadeMultiplier += s.uprate;
			}
			if(this.GuardMultiplier != 0) {
				this.GuardMultiplier += s.uprate;
			}

			return true;
		}
		else
		{
			CommonCtrl.instance.CreateNotification("No skill point to learn");
			Debug.Log("Not enough skill point. Need:" + s.usedSkillPoint);
			return false;
		}
	}

	/// <summary>
	/// Returns the largest of the eight multipliers, starting from 0, so the result is 0 if all are
	/// zero or negative. For example, Hp 1.3 with Money 1.5 gives 1.5.
	/// </summary>
	public override double MainAttribute()
	{
		double ret = 0;
		var all = new System.Collections.Generic.List<double> {this.HpMultiplier, this.PowerMultiplier, this.DefenceMultiplier, this.MoneyMultiplier, this.ExperienceMultiplier, this.DropRateMultiplier, this.GuardMultiplier, this.EvadeMultiplier};
		foreach(var e in all) {
			if(ret < e) {
				ret = e;
			}
		}

		return ret;
	}
}
