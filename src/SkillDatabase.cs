/*
 * Looks up active and passive skill rows by id in the two serialized tables and builds skill
 * objects from them. It also checks whether a skill's prerequisite is met by a list of learned
 * skills and builds the text naming that prerequisite. Every lookup is a linear scan over the
 * rows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アクティブスキル、パッシブスキルの図鑑
/// </summary>
public class SkillDatabase : MonoBehaviour{
	[SerializeField]
	Entity_ActiveSkill activeSkillEntity;
	[SerializeField]
	Entity_PassiveSkill passiveSkillEntity;
	
	/// <summary>
	/// 指定したidのアクティブスキルを生成する。
	/// </summary>
	/// <returns>The active skill.</returns>
	/// <param name="id">Identifier.</param>
	public ActiveSkill GenerateActiveSkill(int id)
	{
		// Returns a new object for the first row with this id, or null when no row matches.
		foreach(var e  in activeSkillEntity.param)
		{
			if(e.id == id)
			{
				return new ActiveSkill(e);
			}
		}
		return null;
	}
	
	/// <summary>
	/// 指定したidのパッシブスキルを生成する。
	/// </summary>
	/// <returns>The passive skill.</returns>
	/// <param name="id">Identifier.</param>
	public PassiveSkill GeneratePassiveSkill(int id)
	{
		foreach(var e  in passiveSkillEntity.param)
		{
			if(e.id == id)
			{
				return new PassiveSkill(e);
			}
		}
		return null;
	}
	
	//スキルを覚えることができるかどうか
	public bool CanLearnActiveSkill(int skillId, List<ActiveSkill> skills)
	{
		foreach (var data in activeSkillEntity.param) {
			if(data.id == skillId) {
				if(data.preconditionId != 0)
				{
					var t = skills.Find(s => s.Id == data.preconditionId);
					if(t != null && t.Level >= data.preconditionLevel)
					{
						return true;
					}
				} else {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool CanLearnPassiveSkill(int skillId, List<PassiveSkill> skills)
	{
		foreach (var data in passiveSkillEntity.param) {
			if(data.id == skillId) {
				if(data.preconditionId != 0)
				{
					var t = skills.Find(s => s.Id == data.preconditionId);
					if(t != null && t.Level >= data.preconditionLevel)
					{
						return true;
					}
				} else {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public string PrecoditionInfoActive(ActiveSkill s)
	{
		// preId starts at -1 so that, when s has no row, the second scan normally finds nothing
		// and the fallback text is used.
		int preId = -1;
		string preLevel = string.Empty;
		string preskillName = string.Empty;

		foreach (var e  in activeSkillEntity.param)
		{
			if(e.id == s.Id)
			{
				preId = e.preconditionId;
				preLevel = e.preconditionLevel.ToString();
				break;
			}
		}
		
		foreach (var e  in activeSkillEntity.param)
		{
			if(e.id == preId)
			{
				// A prerequisite required at level 3 gives its localized name followed by "
				// Level:3".
				preskillName = GameManager.skillDatabase.GenerateActiveSkill(preId).LocalizedName() + " Level:" + preLevel;
				break;
			}
		}

		// An empty result means no row had the prerequisite id, which covers preconditionId 0
		// unless some row uses id 0.
		if (preskillName == string.Empty) {
			preskillName = LocalizeManager.FindUIText("prerequire_noskill");
		}

		return preskillName;
	}
	
	public string PrecoditionInfoPassive(PassiveSkill s)
	{
		int preId = -1;
		string preLevel = string.Empty;
		string preskillName = string.Empty;
		
		foreach (var e  in passiveSkillEntity.param)
		{
			if(e.id == s.Id)
			{
				preId = e.preconditionId;
				preLevel = e.preconditionLevel.ToString();
				break;
			}
		}
		
		foreach (var e  in passiveSkillEntity.param)
		{
			if(e.id == preId)
			{
				preskillName = GameManager.skillDatabase.GeneratePassiveSkill(preId).LocalizedName() + " Level:" + preLevel;
				break;
			}
		}
		
		if (preskillName == string.Empty) {
			preskillName = LocalizeManager.FindUIText("prerequire_noskill");
		}

		return preskillName;
	}
}
