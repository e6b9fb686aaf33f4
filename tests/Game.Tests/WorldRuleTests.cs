/*
 * Tests world rules in the loaded scene: which places and zones open once places are cleared, what
 * a save keeps after it is read back, and the damage a powered-up hit does and displays. The save
 * test reads the file back through GameDataManager. The damage test reaches the private
 * BattleCtrl.CalculateDamage by reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules of places, the save and the damage of a hit.</summary>
public class WorldRuleTests : SceneTest
{
	[Fact]
	public void ClearedPlacesOpenThePlacesThatRequireThem()
	{
		var places = GameManager.placeDatabase;
		// Clearing places 0 and 14 opens places 1 and 15; clearing 84 opens none.
		Assert.Equal(new[] { 1, 15 }, places.FindPlaces(new HashSet<int> { 0, 14 }).Select(p => p.Id));
		Assert.Empty(places.FindPlaces(new HashSet<int> { 84 }));
		Assert.Equal(new[] { 1, 2 }, places.FindZones(new HashSet<int> { 0, 12, 13 }).Select(z => z.Id));
	}

	[Fact]
	public void TheSaveKeepsPlayersEquipmentPlacesTrophiesAndRebirth()
	{
		// The scripted steps add a mercenary and clear places 0 to 14, which the save must then
		// list.
		Run("call DebugCtrl.AddMercenary", "call DebugCtrl.Clear");
		GameManager.equipManager.Equip(Party.Hero(), GameManager.equipManager.equips[1]);
		GameManager.trophyManager.Clear(TrophyData.FIRST_EQUIP_IMPROVE);
		GameManager.rebirthManager.AddRebirthPoint();
		GameManager.rebirthManager.LevelupMoney();
		GameManager.instance.Save();
		// The raw file text must not contain "Archer"; only the decoded container is checked for
		// player names.
		Assert.DoesNotContain("Archer", File.ReadAllText(GameDataManager.path));

		var saved = GameDataManager.ToObject<GameDataContainer>(GameDataManager.Read());
		Assert.Equal(Party.players.Select(p => p.Name), saved.players.Select(p => p.Name));
		Assert.Equal(40, saved.players[0].armor.ID);
		Assert.Equal(1, saved.equips[1].EquipPlayerId);
		Assert.Equal(Enumerable.Range(0, 15), saved.cleardPlaceId.OrderBy(i => i));
		Assert.Contains(TrophyData.FIRST_EQUIP_IMPROVE, saved.trophy);
		// One rebirth point and one money level-up save as rrp 1 and ml 1.
		Assert.Equal((1, 1), (saved.rrp, saved.ml));
	}

	[Fact]
	public void APoweredUpHitShowsTheHpItTakes()
	{
		var battle = BattleCtrl.instance;
		var attacker = Party.Hero();
		// 100000 HP keeps the defender alive, so the HP lost equals the damage.
		var defender = new Enemy { Position = 0, BaseHP = 100000, CurrentHP = 100000 };
		foreach (var c in new BaseCharacter[] { attacker, defender })
		{
			var persona = Object.Instantiate(battle.personaPrefab);
			c.SetCharaterGO(persona);
		}
		// Runs one frame so the new personas are set up before the damage text is shown.
		Engine.Frame();
		attacker.AddStatusEffect(Status.Effect.POWERUP);
		// With zero morale and POWERUP, the hit must be exactly twice TotalPower.
		attacker.BaseMorale = 0;
		typeof(BattleCtrl).GetMethod("CalculateDamage", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(battle, new object[] { attacker, new List<BaseCharacter> { defender } });
		// The damage text is a child of the defender's persona and holds the HP it lost.
		var shown = defender.GetCharacterGO().GetComponentsInChildren<Text>().Single(t => t.name == "DamageText(Clone)");
		Assert.Equal((100000 - defender.CurrentHP).ToString(), shown.text);
		Assert.Equal(2 * attacker.TotalPower, 100000 - defender.CurrentHP);
	}
}
