/*
 * Finds the level row that follows a skill's current level in the active or passive level table. A
 * null result is what the skills' LevelUp treats as already at max level.
 */
using UnityEngine;

public class SkillLevelDatabase : MonoBehaviour{
	[SerializeField]
	Entity_ActiveSkillLevel activeSkillLevelEntity;
	[SerializeField]
	Entity_PassiveSkillLevel passiveSkillLevelEntity;
	
	/// <summary>
	/// Only the row with this id and level currentLevel + 1 counts, so a skill at level 2 gets the
	/// level 3 row's uprate and skill point cost.
	/// </summary>
	public SkillLevel FindActiveNextSkillLevel(int id, int currentLevel)
	{
		var s = new SkillLevel();
		foreach(var param  in activeSkillLevelEntity.param)
		{
			//currentLevel+1で、次のレベルを選択
			if(param.id == id && param.level == currentLevel + 1)
			{
				s.level = currentLevel + 1;
				s.uprate = param.uprate;
				s.usedSkillPoint = param.skillpoint;
				return s;
			}
		}
		
		//見つからなければnull
		return null;
	}
	
	public SkillLevel FindPassiveNextSkillLevel(int id, int currentLevel)
	{
		var s = new SkillLevel();
		foreach(var param  in passiveSkillLevelEntity.param)
		{
			//currentLevel+1で、次のレベルを選択
			if(param.id == id && param.level == currentLevel + 1)
			{
				s.level = currentLevel + 1;
				s.uprate = param.uprate;
				s.usedSkillPoint = param.skillpoint;
				return s;
			}
		}
		
		//見つからなければnull
		return null;
	}
	
	public SkillLevel FindNextSkillLevel(BaseSkill s)
	{
		// Dispatch uses the exact runtime type, so any other BaseSkill subclass logs and gets
		// null.
		if(typeof(ActiveSkill) == s.GetType())
		{
			return FindActiveNextSkillLevel(s.Id, s.Level);
		}
		else if(typeof(PassiveSkill) == s.GetType())
		{
			return FindPassiveNextSkillLevel(s.Id, s.Level);
		}
		else
		{
			print ("Unexpected");
			return null;
		}
	}
}
