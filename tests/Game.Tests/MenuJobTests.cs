/*
 * Menu-level checks of the UI jobs, each driven through taps, calls and typed text in the start
 * scene. The jobs are formation, hiring, status and renaming, equipping, the inventory, skills,
 * settings, the store, skill respec, inventory size, trophies, rebirth and menu switching. Results
 * are read from on-screen text, active scene objects and the party and `GameManager` state. Debug
 * calls raise the level, add mercenaries or add diamonds where a job needs them, and `Start`
 * reloads the scene after rebirth quits the game.
 */
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8-19 and 21 of shared/jobs.md, through the start's scene.</summary>
public class MenuJobTests : SceneTest
{
	/// <summary>
	/// Counts objects with this exact name that are active in the hierarchy, so hidden or closed
	/// copies are not included.
	/// </summary>
	static int Count(string name)
	{
		return Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);
	}

	[Fact]
	public void FormationPlacesRemovesButKeepsOneAndRefusesASixth()
	{
		// Slot 4 is chosen first, then list entry 1 (the hero) is placed into it.
		Run("tap FormationMenu", "call FormationCtrl.ClickFormation 4", "tap PlayerListToggle 1");
		Assert.Equal(4, Party.Hero().Position);
		// Clicking the hero's slot again would leave nobody placed, so it is refused and the hero
		// stays at 4.
		Run("call FormationCtrl.ClickFormation 4");
		Assert.Equal(4, Party.Hero().Position);
		Assert.Contains("Least player num", Notifications());
		Run("wait 60");
		// After some frames, the battle scene shows a character in formation slot 4.
		Assert.NotNull(Find("PlayerFormation4").GetComponentInChildren<CharacterPersona>());

		Run("call DebugCtrl.AddMercenary");
		for (int slot = 5; slot <= 8; slot++)
		{
			// Slots 5 to 8 are paired with list entries 4 to 7; the party stops at five placed
			// characters and refuses the rest with a notification.
			Run("call FormationCtrl.ClickFormation " + slot, "tap PlayerListToggle " + (slot - 1));
		}
		Assert.Equal(5, Party.CountPositionedCharacter());
		Assert.Contains("Max player num", Notifications());
		// Clicking an occupied slot takes its character off, setting its position to -1.
		Run("call FormationCtrl.ClickFormation 2");
		Assert.Equal(-1, Party.players[1].Position);
	}

	[Fact]
	public void HireNeedsLevelThenSpendsMoney()
	{
		// At the starting level the hire is refused and the party keeps one member.
		Run("tap FormationMenu", "open HirePanel", "call HireManager.InitMercenary", "tap MercenaryToggle", "call HireManager.ClickHire", "tap OKButton");
		Assert.Contains("Not enough Level", Notifications());
		Assert.Single(Party.players);
		Run("call DebugCtrl.Levelup", "call HireManager.InitMercenary", "tap MercenaryToggle", "call HireManager.ClickHire");
		var money = Party.Money;
		Run("tap OKButton");
		Assert.Equal(2, Party.players.Count);
		// The hire costs 100 money.
		Assert.Equal(money - 100, Party.Money);
	}

	[Fact]
	public void StatusShowsEachCharacterAndRenames()
	{
		Run("call DebugCtrl.AddMercenary", "tap StatusMenu");
		Assert.Equal("Hero", Text("playerName"));
		Assert.Equal(Party.Hero().TotalHP.ToString(), Text("hp"));
		Assert.Equal("None", Text("weapon"));
		// The hero starts with one skill icon.
		Assert.Equal(1, Count("SkillIconToggle(Clone)"));
		Run("tap CharacterToggle 2", "type newNameInputField Bob", "tap newNameOKButton");
		Assert.Equal("Bob", Text("playerName"));
		Assert.Equal("Bob", Party.players[1].Name);
		// The eleven-letter name is refused for its length, and the earlier name stays.
		Run("type newNameInputField Bartholomew", "tap newNameOKButton");
		Assert.Equal("Bob", Party.players[1].Name);
		Assert.Contains(LocalizeManager.FindUIText("error_namelength"), Notifications());
	}

	[Fact]
	public void EquipWearsTheItemAndAgainTakesItOff()
	{
		var power = Party.Hero().TotalPower;
		// The first `Equip` puts the chosen weapon on the hero; a second call on the same item
		// takes it off and restores the old power.
		Run("tap StatusMenu", "open EquipPopup", "call StatusCtrl.DisplayEquipByKind weapon", "tap ItemToggle", "call DisplayItemManager.Equip");
		Assert.Equal(1, Party.Hero().weapon.ID);
		Assert.True(Party.Hero().TotalPower > power);
		Run("call DisplayItemManager.Equip");
		Assert.Equal(0, Party.Hero().weapon.ID);
		Assert.Equal(power, Party.Hero().TotalPower);
	}

	[Fact]
	public void InventoryFiltersImprovesAndSellsSeveral()
	{
		Run("tap ItemMenu");
		// Three items of a 30-slot inventory, of which one is armor.
		Assert.Equal("3/30", Text("displayItemNum"));
		Run("call DisplayItemManager.DisplayArmor");
		Assert.Equal("1/30", Text("displayItemNum"));
		Run("call DisplayItemManager.DisplayItems", "tap ItemToggle 2");
		Assert.Contains(GameManager.equipManager.equips[1].Name, Text("title"));
		// The improve is refused at first for lack of money, and succeeds after the level-up.
		Run("call DisplayItemManager.PopupImprovePanel", "call DisplayItemManager.Improve");
		Assert.Contains("No Money", Notifications());
		Run("call DebugCtrl.Levelup", "tap ItemToggle 2", "call DisplayItemManager.PopupImprovePanel");
		var money = Party.Money;
		Run("call DisplayItemManager.Improve");
		Assert.Equal(1, GameManager.equipManager.equips[1].Improve);
		Assert.True(Party.Money < money);
		// Multi-select mode lets two toggles be chosen, so one sell removes both and earns trophy
		// 4.
		Run("tap multiSelectModeToggle", "tap ItemToggle 1", "tap ItemToggle 2", "call DisplayItemManager.PopupSellPanel");
		Assert.Equal("2", Text("sellNum"));
		Run("call DisplayItemManager.Sell");
		Assert.Single(GameManager.equipManager.equips);
		Assert.Contains(4, GameManager.trophyManager.trophy);
	}

	[Fact]
	public void SkillsNeedTheirPreconditionThenLearnAndEquip()
	{
		Run("tap SkillMenu");
		Assert.Equal(Party.Hero().activeSkill.LocalizedName() + "+1", Text("skillName"));
		// Skill 2 is refused until its precondition is met, which the level-up and the skill 1
		// upgrade below provide.
		Run("tap SkillToggle 2", "call SkillCtrl.ClickLevelUp");
		Assert.Contains("No precondition", Notifications());
		Run("call DebugCtrl.Levelup", "tap SkillToggle 1", "call SkillCtrl.ClickLevelUp");
		Assert.Equal(2, Party.Hero().activeSkill.Level);
		var points = Party.SkillPoint;
		Run("tap SkillToggle 2", "call SkillCtrl.ClickLevelUp", "call SkillCtrl.ClickSetActiveSkill");
		// Learning skill 2 costs one skill point; setting it active makes it the one the log shows
		// in the next fight.
		Assert.Equal(points - 1, Party.SkillPoint);
		Assert.Equal(2, Party.Hero().activeSkill.Id);
		Run("wait 60");
		Assert.Contains("(" + Party.Hero().activeSkill.LocalizedName() + ")", Text("LogText"));
	}

	[Fact]
	public void SettingsChangeLanguageAutoSellAndVolumes()
	{
		Run("tap MiscMenu", "tap JpToggle");
		Assert.Equal("jp", GameManager.language);
		// The save file is stored encrypted, so it is decrypted before its JSON is searched for
		// the new language.
		Assert.Contains("\"language\":\"jp\"", Cypher.Decrypt(File.ReadAllText(GameDataManager.path)));
		Run("tap NormalAutoSellToggle", "tap BGMToggle", "tap SEToggle");
		Assert.Equal(1, GameManager.autoSell);
		Assert.False(GameManager.bgmOn || GameManager.seOn);
		// Switching BGM and SE off sets both audio sources to zero volume; switching SE back on
		// restores its volume to 1.
		Assert.Equal(0f, CommonCtrl.instance.bgmAudioSource.volume);
		Assert.Equal(0f, SoundManager.instance.audioSource.volume);
		Run("tap SEToggle");
		Assert.Equal(1f, CommonCtrl.instance.seAudioSource.volume);
	}

	[Fact]
	public void StoreListsFourPacksAndTheUnpaidMarketGivesNothing()
	{
		Run("tap MiscMenu", "open popupPurchasePanel", "call MiscCtrl.DisplayPurchase");
		var prices = Engine.Objects.Where(o => o.name == "price" && o.activeInHierarchy).Select(o => o.GetComponent<UnityEngine.UI.Text>().text);
		// The four packs are read in scene order, so their prices must appear in this order.
		Assert.Equal(new[] { "0.99", "9.99", "29.99", "99.99" }, prices);
		// While the market does not pay, buying gives no diamonds but still closes the panel.
		Run("tap PurchaseButton 4");
		Assert.Equal(5, Diamonds);
		Assert.Null(Find("popupPurchasePanel"));
		// The paying flag is turned on only for one purchase and turned off in `finally`, so later
		// purchases stay unpaid even if this one throws.
		StoreInventory.marketPays = true;
		try
		{
			Run("tap PurchaseButton 2");
		}
		finally
		{
			StoreInventory.marketPays = false;
		}
		// Pack 2 adds ten diamonds to the starting five, and the count on screen follows.
		Assert.Equal(15, Diamonds);
		Assert.Equal("15", Text("diamondText"));
		Assert.Contains(LocalizeManager.FindUIText("purchase_diamond_nortification"), Notifications());
	}

	[Fact]
	public void RespecCostsFiveDiamondsAndReturnsPoints()
	{
		Run("call DebugCtrl.Levelup", "tap SkillMenu", "tap SkillToggle 4", "call SkillCtrl.ClickLevelUp", "tap MiscMenu");
		var diamonds = Diamonds;
		Run("call MiscCtrl.SkillRespec", "tap OKButton");
		// Five spent and five gained leave the count unchanged after the first respec.
		Assert.Equal(diamonds - 5 + 5, Diamonds);
		Assert.Single(Party.Hero().activeSkills);
		// Respec returns every learned point, leaving one point for each level above 1 and only
		// the starting skill.
		Assert.Equal(Party.Level - 1, Party.SkillPoint);
		Assert.Contains(2, GameManager.trophyManager.trophy);
		// Leaving four diamonds, one below the respec cost, makes the next respec fail.
		StoreInventory.TakeItem(DiamondAssets.CURRENCY_ID, Diamonds - 4);
		Run("call MiscCtrl.SkillRespec", "tap OKButton");
		Assert.Equal(4, Diamonds);
		Assert.Contains(LocalizeManager.FindUIText("no_diamond"), Notifications());
	}

	[Fact]
	public void InventorySizeGrowsByTwoForADiamond()
	{
		Run("tap MiscMenu", "call MiscCtrl.AddMaxItem", "tap OKButton");
		// One purchase adds two slots, 30 to 32, and the diamond count nets back to five.
		Assert.Equal(32, GameManager.equipManager.MaxNum);
		Assert.Equal(5 - 1 + 1, Diamonds);
	}

	[Fact]
	public void TrophiesListEveryOneAndMarkTheEarned()
	{
		Run("tap MiscMenu", "call MiscCtrl.AddMaxItem", "tap OKButton", "call MiscCtrl.ShowTrophy");
		var shown = Engine.Objects.Where(o => o.name == "TrophyContent(Clone)" && o.activeInHierarchy).Select(o => o.GetComponent<TrophyDisplay>()).ToList();
		Assert.Equal(TrophyData.trophyDataTable.Length, shown.Count);
		// After the slot purchase, the only trophy marked as earned is trophy_40.
		Assert.Equal(new[] { LocalizeManager.FindUIText("trophy_40") }, shown.Where(t => t.trophy.activeSelf).Select(t => t.trophyDescripton.text));
		Assert.Equal("100", shown[12].diamondNum.text);
	}

	[Fact]
	public void RebirthWaitsForPlace64ThenResetsAndLevelsUp()
	{
		// Rebirth is refused with a warning until place 64 has been cleared.
		Run("call DebugCtrl.Levelup", "tap MiscMenu", "call MiscCtrl.TapRebirth", "tap OKButton");
		Assert.Contains(LocalizeManager.FindUIText("rebirth_warning"), Notifications());
		GameManager.cleardPlaceId.Add(64);
		Run("call MiscCtrl.TapRebirth", "tap OKButton");
		// A successful rebirth quits the game; `Start` reloads it so the reset state can be read.
		Assert.True(Engine.Quitting);
		Start();
		Assert.Equal(1, Party.Level);
		// After rebirth, level 1 and only place 0 cleared, with two rebirth points to spend.
		Assert.Equal(new[] { 0 }, GameManager.cleardPlaceId);
		Assert.Equal(2, GameManager.rebirthManager.RemainRebirthPoint);
		Run("tap MiscMenu", "tap ExpRebirthToggle", "call MiscCtrl.TapRebirthLevelup", "tap OKButton");
		Assert.Equal(1, GameManager.rebirthManager.expLevel);
		// One point spent on the experience level leaves one point shown.
		Assert.Equal("1 Point", Text("rebirthPointTxt"));
		var diamonds = Diamonds;
		Run("call MiscCtrl.TapRebirthReset", "tap OKButton");
		Assert.Equal(2, GameManager.rebirthManager.RemainRebirthPoint);
		// Resetting returns both points and costs five diamonds.
		Assert.Equal(diamonds - 5, Diamonds);
	}

	[Fact]
	public void EachMenuOpensOnceAndBattleMenuClosesIt()
	{
		foreach (var menu in new[] { "StatusMenu", "ItemMenu", "SkillMenu", "FormationMenu", "MiscMenu" })
		{
			// Tapping a menu a second time does not open a second copy.
			Run("tap " + menu, "tap " + menu);
			Assert.Equal(1, Count(menu + "(Clone)"));
		}
		Run("tap BattleMenu");
		// The battle menu closes the open menu.
		Assert.Equal(0, Count("MiscMenu(Clone)"));
	}
}
