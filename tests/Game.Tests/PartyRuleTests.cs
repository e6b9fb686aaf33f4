/*
 * Direct checks of the `PlayerManager` and related managers, with few UI steps. They cover
 * averaging stocked battle results, counting battles, levelling and the level cap, the five-place
 * formation limit, evade and guard totals with their cap, spending and resetting rebirth points,
 * and one-time trophy rewards. `Aggregate` uses a fresh `PlayerManager`, so its results don't
 * depend on the scene's party. The other tests read the new-game party: level 1, five diamonds and
 * the hero.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The party's rules: battle results, levels, positions, totals, rebirth and trophies.</summary>
public class PartyRuleTests : SceneTest
{
	/// <summary>
	/// Stocks each battle's experience as both its experience and its money, then returns the
	/// aggregate; with nothing stocked the aggregate is null.
	/// </summary>
	static BattleResult Aggregate(params (int exp, float seconds)[] battles)
	{
		var manager = new PlayerManager();
		foreach (var b in battles) manager.StockBattleResult(b.exp, b.exp, b.seconds);
		return manager.AggregateBattleResult();
	}

	[Fact]
	public void BattleResultsAverageOverThreeAndSkipTheTimeOfBattlesWithoutExperience()
	{
		Assert.Null(Aggregate());
		var all = Aggregate((10, 20), (20, 40), (30, 60), (60, 30));
		// Only the last three battles count: (20 + 30 + 60) / 3 = 36.67, truncated to 36
		// experience.
		Assert.Equal(36, all.experience);
		// The same three give (40 + 60 + 30) / 3 = 130/3 seconds.
		Assert.Equal(130f / 3, all.elapsedSecond, 3);
		// A battle with no experience adds nothing to the time: (20 + 40) / 2 = 30.
		Assert.Equal(30f, Aggregate((0, 99), (20, 20), (40, 40)).elapsedSecond, 3);
		Assert.Equal(40f, Aggregate((0, 99), (0, 99), (40, 40)).elapsedSecond, 3);
		// When none of the three earned experience, there is no result.
		Assert.Null(Aggregate((0, 1), (0, 1), (0, 1)));
	}

	[Fact]
	public void BattleCountFollowsTheAverageBattleTime()
	{
		Assert.Equal(20, Party.CalcBattleNum(30, 10));
		// A zero average gives zero battles.
		Assert.Equal(0, Party.CalcBattleNum(0, 10));
	}

	[Fact]
	public void OneGainPassesSeveralLevelsAndStopsAt999()
	{
		var levels = GameManager.playerManager.GetComponent<LevelDatabase>();
		// Exactly the experience for levels 2 and 3 climbs two levels in one gain, leaves no
		// remainder and gives one skill point per level.
		Assert.True(Party.AddExperienceAndSetLevel(levels.FindLevelUpExperience(2) + levels.FindLevelUpExperience(3)));
		Assert.Equal(3, Party.Level);
		Assert.Equal(0, Party.CurrentExp);
		Assert.Equal(2, Party.SkillPoint);
		Assert.Equal((int)(levels.FindLevelEntity(3).hp * 1.0), Party.Hero().BaseHP);
		// Half of `int.MaxValue` is enough to reach the cap of 999.
		Party.AddExperienceAndSetLevel(int.MaxValue / 2);
		Assert.Equal(999, Party.Level);
		// At the cap, more experience raises nothing, returns false, and leaves zero experience to
		// the next level.
		Assert.False(Party.AddExperienceAndSetLevel(1000000));
		Assert.Equal(0, Party.NextLevelExpFromCurrent());
		Assert.Contains(19, GameManager.trophyManager.trophy);
	}

	[Fact]
	public void AFullFormationTakesNoOneFromTheBenchButLetsPlacedOnesMove()
	{
		Run("call DebugCtrl.AddMercenary");
		// Placing players 3 and 4 at the positions equal to their ids brings the formation to the
		// limit of five.
		foreach (var p in Party.players.Skip(3).Take(2)) Assert.True(Party.SetPosition(p, p.Id));
		Assert.Equal(5, Party.CountPositionedCharacter());
		// With five placed, a benched character is refused and stays at -1.
		Assert.False(Party.SetPosition(Party.players[7], 7));
		Assert.Equal(-1, Party.players[7].Position);
		// A placed character may still move: the hero taking slot 2 benches its holder,
		// players[1], and the count falls to four.
		Assert.True(Party.SetPosition(Party.Hero(), 2));
		Assert.Equal(-1, Party.players[1].Position);
		Assert.Equal(4, Party.CountPositionedCharacter());
	}

	[Fact]
	public void EvadeSumsTheEquipmentsEvadeAndIsCappedAtSeventyPercent()
	{
		var hero = Party.Hero();
		var weapon = new BaseEquip { kind = BaseEquip.Kind.Weapon };
		weapon.effects.Add(new EquipEffect { EvadeModifier = 0.1 });
		weapon.effects.Add(new EquipEffect { GuardModifier = 0.2 });
		hero.weapon = weapon;
		// Each effect's modifier adds to the base value, so 0.1 goes to evade and 0.2 to guard.
		Assert.Equal(hero.BaseEvade + 0.1, hero.TotalEvade, 6);
		Assert.Equal(hero.BaseGuard + 0.2, hero.TotalGuard, 6);
		weapon.effects.Add(new EquipEffect { EvadeModifier = 1 });
		// A further +1 evade would pass 1.0, but the total stops at 0.7.
		Assert.Equal(0.7, hero.TotalEvade, 6);
	}

	[Fact]
	public void RebirthPointsAreSpentOneALevelAndResetForFiveDiamonds()
	{
		var rebirth = GameManager.rebirthManager;
		// With no rebirth points, levelling does nothing and the party counts as not rebirthed.
		rebirth.LevelupExp();
		Assert.Equal(0, rebirth.expLevel);
		Assert.False(rebirth.Rebirthed());
		// The added points fund one exp and one drop level; a third level is not bought.
		rebirth.AddRebirthPoint();
		rebirth.LevelupExp();
		rebirth.LevelupDrop();
		rebirth.LevelupMoney();
		Assert.Equal((1, 1, 0), (rebirth.expLevel, rebirth.dropLevel, rebirth.moneyLevel));
		// Exp level 1 makes the experience multiplier 1.5.
		Assert.Equal(1.5, Party.TotalExpMod(), 6);
		Assert.True(rebirth.Rebirthed());
		// Spending one of the five starting diamonds leaves four, so the reset is refused with a
		// notification.
		GameManager.playerManager.SpentDiamond(1);
		rebirth.ResetRebirthPoint();
		Assert.Equal(0, rebirth.RemainRebirthPoint);
		Assert.Contains("Need 5 diamonds", Notifications());
		// Back at five, the reset spends all five and returns both points, clearing the levels.
		Party.AddDiamond(1);
		rebirth.ResetRebirthPoint();
		Assert.Equal((2, 0, 0), (rebirth.RemainRebirthPoint, rebirth.expLevel, rebirth.dropLevel));
		Assert.Equal(0, Diamonds);
	}

	[Fact]
	public void ATrophyGivesItsDiamondsOnce()
	{
		Assert.True(GameManager.trophyManager.Clear(TrophyData.GAME_CLEAR));
		// A trophy already cleared is not cleared again, so its ten diamonds are paid only once,
		// on top of the starting five.
		Assert.False(GameManager.trophyManager.Clear(TrophyData.GAME_CLEAR));
		Assert.Equal(5 + 10, Diamonds);
	}
}
