/*
 * Unit-level checks of the item rules, called directly on the shared `EquipManager` and the battle
 * controller, with UI steps used only where a purchase goes through a menu. The rules covered are
 * the inventory cap, wearing and selling, the improve price, auto-sell and the slot purchase.
 * Items come from the equipment database by id. Each test starts from the new-game inventory of
 * three items and zero money, so each money assertion equals exactly the price just paid or
 * received.
 */
using System.Linq;
using Xunit;

/// <summary>The rules of items: the inventory cap, wearing, selling, improving and auto-sell.</summary>
public class ItemRuleTests : SceneTest
{
	static EquipManager Items { get { return GameManager.equipManager; } }

	static BaseEquip Item(int id)
	{
		return BattleCtrl.instance.equipDatabase.Generate(id);
	}

	[Fact]
	public void AnItemOverTheCapIsSoldAtOnce()
	{
		// A cap of three equals the three starting items, so the next `Add` has no room.
		Items.MaxNum = 3;
		var extra = Item(2);
		Assert.False(Items.Add(extra));
		Assert.Equal(3, Items.equips.Count);
		// The refused item is sold at once, so money goes from zero to exactly its price.
		Assert.Equal(extra.Price, Party.Money);
	}

	[Fact]
	public void WearingMovingAndSellingKeepWearerAndSlotsInStep()
	{
		var hero = Party.Hero();
		Run("call DebugCtrl.AddMercenary");
		var archer = Party.players[1];
		var sword = Items.equips[0];
		var second = Item(2);
		Items.Add(second);

		// Each wearer change must update the item's `EquipPlayerId` and the character's weapon
		// slot together; 0 marks an unworn item and an empty slot.
		Items.Equip(hero, sword);
		Assert.Equal((hero.Id, sword), (sword.EquipPlayerId, hero.weapon));
		Items.Equip(hero, second);
		Assert.Equal((0, hero.Id), (sword.EquipPlayerId, second.EquipPlayerId));
		// Giving an item worn by the hero to the archer frees the hero's slot first.
		Items.Equip(archer, second);
		Assert.Equal((archer.Id, 0), (second.EquipPlayerId, hero.weapon.ID));
		Assert.Same(second, archer.weapon);
		// Selling a worn item also empties its wearer's slot.
		Items.Sell(second);
		Assert.Equal(0, archer.weapon.ID);
		Assert.DoesNotContain(second, Items.equips);
		Assert.Equal(second.Price, Party.Money);
	}

	[Fact]
	public void ImproveCostsRiseByTierAndAnExactBalanceIsEnough()
	{
		var e = new BaseEquip { Price = 100 };
		// The `Select` is lazy and every step writes the same `e`, so each cost is computed right
		// after its own `Improve` value is set, while `Assert.Equal` enumerates in order.
		var costs = new[] { 0, 3, 5, 7 }.Select(i => { e.Improve = i; return Items.ImproveExpense(e); });
		// For a price of 100, improve levels 0, 3, 5 and 7 cost 1000, 12000, 30000 and 80000.
		Assert.Equal(new[] { 1000, 12000, 30000, 80000 }, costs);

		var sword = Items.equips[0];
		Items.Equip(Party.Hero(), sword);
		var power = Party.Hero().TotalPower;
		// The balance is set to exactly the cost, so the improve succeeds and leaves zero.
		Party.Money = Items.ImproveExpense(sword);
		Assert.True(Items.Improve(sword));
		Assert.Equal((1, 0L), (sword.Improve, Party.Money));
		Assert.True(Party.Hero().TotalPower >= power);
		// With zero money left, the next improve is refused with a notification.
		Assert.False(Items.Improve(sword));
		Assert.Contains("No Money", Notifications());
	}

	[Fact]
	public void AutoSellSellsOnlyPlainDrops()
	{
		GameManager.autoSell = 1;
		var plain = Item(3);
		var magic = Item(4);
		// A magic effect makes the drop no longer plain, so auto-sell level 1 keeps it.
		magic.AddMagicEffect(1);
		// `GetItem` returns false when the drop is auto-sold instead of kept, and the plain item's
		// price goes into money.
		Assert.False(BattleCtrl.instance.GetItem(plain));
		Assert.True(BattleCtrl.instance.GetItem(magic));
		Assert.Equal(plain.Price, Party.Money);
		Assert.Contains(magic, Items.equips);
	}

	[Fact]
	public void TheTrophyFor100SlotsComesWithThePurchase()
	{
		// From 98 slots, one purchase of two reaches 100, which earns trophy 43 in the same step.
		Items.MaxNum = 98;
		Party.AddDiamond(10);
		Run("tap MiscMenu", "call MiscCtrl.AddMaxItem", "tap OKButton");
		Assert.Equal(100, Items.MaxNum);
		Assert.Contains(43, GameManager.trophyManager.trophy);
		// At 100 slots a further purchase is refused and the cap stays at 100.
		Run("call MiscCtrl.AddMaxItem", "tap OKButton");
		Assert.Equal(100, Items.MaxNum);
		Assert.Contains(LocalizeManager.FindUIText("fail_item_add"), Notifications());
	}
}
