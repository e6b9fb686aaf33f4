/*
 * Tests target selection by calling Target.DecideTarget directly on plain Enemy objects, with no
 * scene, and compares the positions it returns. The helpers build living enemies at chosen cells
 * and an attacker whose own range decides the hit when no skill is passed.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TargetTests
{
	static List<BaseCharacter> Enemies(params int[] positions)
	{
		// Every enemy starts alive with 10 HP.
		return positions.Select(p => (BaseCharacter)new Enemy { Position = p, CurrentHP = 10 }).ToList();
	}

	static int[] Hit(Target.Range range, List<BaseCharacter> enemies, int attackerPosition = 0)
	{
		var attacker = new Enemy { Position = attackerPosition, Range = range };
		// A null skill leaves the attacker's own Range in force.
		return Target.DecideTarget(attacker, enemies, null).Select(t => t.Position).ToArray();
	}

	[Fact]
	public void EachRangePicksItsCells()
	{
		// Cell 3 is left empty, so Column returns only 0 and 6.
		var enemies = Enemies(0, 1, 2, 4, 6, 8);
		Assert.Equal(new[] { 0 }, Hit(Target.Range.Single, enemies));
		Assert.Equal(new[] { 2 }, Hit(Target.Range.Back, enemies));
		Assert.Equal(new[] { 0, 1, 2 }, Hit(Target.Range.Row, enemies));
		Assert.Equal(new[] { 0, 6 }, Hit(Target.Range.Column, enemies));
		Assert.Equal(new[] { 0, 2, 4, 6, 8 }, Hit(Target.Range.X, enemies));
		Assert.Equal(6, Hit(Target.Range.All, enemies).Length);
	}

	[Fact]
	public void DeadCharactersAreSkipped()
	{
		var enemies = Enemies(0, 1, 4);
		enemies[0].CurrentHP = 0;
		// Single skips the dead enemy at 0 and takes the next living one, at 1.
		Assert.Equal(new[] { 1 }, Hit(Target.Range.Single, enemies));
		Assert.Equal(new[] { 1, 4 }, Hit(Target.Range.All, enemies));
	}

	[Fact]
	public void StunnedAttackerUsesItsOwnRangeNotTheSkill()
	{
		var attacker = new Enemy { Position = 0, Range = Target.Range.Single };
		attacker.AddStatusEffect(Status.Effect.STUN);
		var skill = new ActiveSkill { range = Target.Range.All };
		// Under STUN, the skill's All range is ignored and the attacker's Single range picks one
		// target.
		Assert.Single(Target.DecideTarget(attacker, Enemies(0, 1, 2), skill));
		attacker.effect.Clear();
		Assert.Equal(3, Target.DecideTarget(attacker, Enemies(0, 1, 2), skill).Count);
	}
}
