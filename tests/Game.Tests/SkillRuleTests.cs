/*
 * Tests skill rules against the loaded skill database and party: levelling spends skill points
 * only when a level row is given and affordable, a passive's level-up raises only its own bonuses,
 * and a learn precondition needs the other skill at its stated level. The last test drives the
 * skill menu by scripted steps, then quits and restarts to check that the equipped skill survives
 * the save.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The rules of skills: levelling, preconditions and the equipped skill.</summary>
public class SkillRuleTests : SceneTest
{
	[Fact]
	public void LevelUpNeedsARowAndEnoughPoints()
	{
		var skill = GameManager.skillDatabase.GenerateActiveSkill(1);
		// With no level row, LevelUp fails and posts an "Already Max" notification.
		Assert.False(skill.LevelUp(null));
		Assert.Contains("Already Max", Notifications());
		Party.SkillPoint = 1;
		// The third value is the cost: 2 points against 1 held fails, and the level and points
		// stay unchanged.
		Assert.False(skill.LevelUp(new SkillLevel(1, 0.1, 2)));
		Assert.Equal((0, 1), (skill.Level, Party.SkillPoint));
		Assert.True(skill.LevelUp(new SkillLevel(1, 0.1, 1)));
		Assert.Equal((1, 0), (skill.Level, Party.SkillPoint));
		Assert.Equal(1.6, skill.DamageMultiplier, 6);
	}

	[Fact]
	public void PassiveLevelUpGrowsOnlyItsOwnMultipliers()
	{
		var skill = GameManager.skillDatabase.GeneratePassiveSkill(4);
		Party.SkillPoint = 1;
		Assert.True(skill.LevelUp(new SkillLevel(1, 0.05, 1)));
		Assert.Equal(0.25, skill.DropRateMultiplier, 6);
		Assert.Equal(0.15, skill.MoneyMultiplier, 6);
		Assert.Equal(0.0, skill.HpMultiplier);
		Assert.Equal(0.25, skill.MainAttribute());
	}

	[Fact]
	public void APreconditionNeedsTheOtherSkillAtItsLevel()
	{
		var skills = GameManager.skillDatabase;
		var slash = skills.GenerateActiveSkill(1);
		slash.Level = 1;
		Assert.False(skills.CanLearnActiveSkill(2, new List<ActiveSkill> { slash }));
		slash.Level = 2;
		Assert.True(skills.CanLearnActiveSkill(2, new List<ActiveSkill> { slash }));
		Assert.True(skills.CanLearnActiveSkill(4, new List<ActiveSkill>()));
		Assert.False(skills.CanLearnActiveSkill(99, new List<ActiveSkill>()));
		Assert.False(skills.CanLearnPassiveSkill(2, new List<PassiveSkill>()));
		// The precondition text names the required skill and its level.
		Assert.Contains(slash.LocalizedName() + " Level:2", skills.PrecoditionInfoActive(skills.GenerateActiveSkill(2)));
	}

	[Fact]
	public void LevellingAnotherSkillKeepsTheEquippedOneAndReachesItAfterAReload()
	{
		// Equips skill 4, then levels skill 1; the equipped skill must still be 4.
		Run("call DebugCtrl.Levelup", "tap SkillMenu", "tap SkillToggle 4", "call SkillCtrl.ClickLevelUp", "call SkillCtrl.ClickSetActiveSkill",
			"tap SkillToggle 1", "call SkillCtrl.ClickLevelUp");
		Assert.Equal(4, Party.Hero().activeSkill.Id);
		Run("quit");
		Start();
		// After the restart, levelling skill 4 reaches level 2, so the equipped skill and its
		// level came back from the save.
		Run("tap SkillMenu", "tap SkillToggle 4", "call SkillCtrl.ClickLevelUp");
		Assert.Equal((4, 2), (Party.Hero().activeSkill.Id, Party.Hero().activeSkill.Level));
	}
}
