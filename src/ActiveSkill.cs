/*
 * Active skill built from a skill data row, whose damage multiplier grows each time a level-up is
 * paid for with the player's skill points.
 */
using UnityEngine;

public class ActiveSkill : BaseSkill {
	public ActiveSkill() { }
	
	public ActiveSkill(Entity_ActiveSkill.Param skill) {
		this.Id = skill.id;
		this.Name = skill.name;
		this.NameJp = skill.name_jp;
		this.Image = skill.image;
		this.Description = skill.description;
		this.DescriptionJp = skill.description_jp;
		this.range = Target.RangeFromString(skill.range);
		this.statusEffect = Status.SetEffect(skill.status);
		this.DamageMultiplier = skill.damageMultiplier;
	}
	
	public double DamageMultiplier { get; set; }
	public Target.Range range;
	public Status.Effect statusEffect;
	
	/// <summary>
	/// A null s means no next level was found, so max level is reported. Otherwise the cost is
	/// taken only when SkillPoint covers it, and equal is enough. For example, cost 3 with 5 points
	/// leaves 2, raises Level by one and adds uprate to DamageMultiplier, so 1.5 with 0.2 becomes
	/// 1.7.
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
			this.DamageMultiplier += s.uprate;
			return true;
		}
		else
		{
			Debug.Log("Not enough skill point. Need:" + s.usedSkillPoint);
			return false;
		}
	}
	
	public override double MainAttribute()
	{
		return DamageMultiplier;
	}
}
