/*
 * End-to-end checks of the main play loop, driven through the start scene by scripted `Run` steps.
 * The steps are: the first screen, auto battle, save and reload, idle and skip rewards, changing
 * place, the first boss, the review prompt, the debug panel, and help and quit. Each test reads
 * its result from on-screen text, the party, `GameManager` state and the save file. Later steps
 * often rely on earlier ones: levelling up or clearing places first is what lets a skip, a boss
 * fight or a place change succeed.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Jobs 1-7, 20, 22 and 23 of shared/jobs.md, through the start's scene.</summary>
public class BattleJobTests : SceneTest
{
	/// <summary>
	/// Fights the boss of place 15 by opening the place changer, selecting the zone and tapping the
	/// boss button, then waits for the fight to end; callers level up and clear places first so the
	/// win is reachable.
	/// </summary>
	void WinBoss15()
	{
		Run("open PlaceChanger", "call PlaceChanger.InitZoneList", "tap ZoneSelectButton", "tap BossButton", "wait 60");
	}

	[Fact]
	public void NewGameStartsAtLevelOneWithFiveDiamondsAndTheTutorial()
	{
		// A few frames let the scene build its UI before the first screen is read.
		Run("wait 5");
		Assert.Equal("1", Text("levelText"));
		Assert.Equal("5", Text("diamondText"));
		Assert.NotNull(Find("popupTutorial"));
		Assert.Equal(GameManager.placeDatabase.FindPlace(1).LocalizedName(), Text("placeText"));
		Assert.Contains(LocalizeManager.FindUIText("encounter"), Text("LogText"));
		// A second copy of the game manager, as a scene that holds one would load, leaves the first in charge.
		var party = Party;
		// A second `GameManager` is spawned from the prefab that `Bootstrap` holds, and the frame
		// is ended so its start-up code runs before the party is compared by reference.
		UnityEngine.Object.Instantiate(Find("Bootstrap").GetComponent<Bootstrap>().gameManagerPrefab);
		UnityEngine.Engine.EndOfFrame();
		Assert.Same(party, Party);
	}

	[Fact]
	public void AutoBattleFightsOnAndRaisesTheRates()
	{
		// Three hundred frames are long enough for several full fights, so the log holds attack,
		// death and win lines and the rates have moved off zero.
		Run("wait 300");
		var log = Text("LogText");
		Assert.Contains(LocalizeManager.FindUIText("attack"), log);
		Assert.Contains(LocalizeManager.FindUIText("death"), log);
		Assert.Contains(LocalizeManager.FindUIText("win"), log);
		Assert.True(Party.Level > 1 && Party.Money > 0);
		Assert.NotEqual("<color=yellow>0/h</color>", Text("expRateText"));
		// The enemies guard and evade as their table rows say: the Bat evades and the Goblin guards.
		var enemies = GameManager.placeDatabase.GenerateEnemyFromPlace(1);
		Assert.Equal((0.15, 0.15), (enemies[1].TotalEvade, enemies[2].TotalGuard));
	}

	[Fact]
	public void SaveAndContinueKeepsTheGame()
	{
		// The steps reach level and clear state, move to place 15, switch to Japanese and plain
		// auto-sell, then quit; quitting is what writes the save file checked below.
		Run("wait 60", "call DebugCtrl.Levelup", "call DebugCtrl.Clear", "open PlaceChanger", "call PlaceChanger.InitZoneList",
			"tap ZoneSelectButton", "tap MapSelectButton", "tap MiscMenu", "tap JpToggle", "tap NormalAutoSellToggle", "quit");
		var level = Party.Level;
		var money = Party.Money;
		var items = GameManager.equipManager.equips.Count;
		var diamonds = Diamonds;
		Assert.True(File.Exists(GameDataManager.path));
		// `Start` rebuilds the scene from the save file, so every value read before it must come
		// back unchanged.
		Start();
		Assert.Equal(level, Party.Level);
		Assert.Equal(money, Party.Money);
		Assert.Equal(items, GameManager.equipManager.equips.Count);
		Assert.Equal(diamonds, Diamonds);
		Assert.Equal(15, GameManager.placeId);
		Assert.Contains(1, GameManager.trophyManager.trophy);
		Assert.Equal("jp", GameManager.language);
		Assert.Equal(1, GameManager.autoSell);
		Assert.Equal("Hero", Party.Hero().Name);
		// The tutorial popup appears only on a new game, not when a save is continued.
		Assert.Null(Find("popupTutorial"));
	}

	[Fact]
	public void IdleTimeIsRewardedOnResume()
	{
		Run("wait 120", "pause");
		var money = Party.Money;
		// Moving the timer's base time ten minutes back makes the resume see ten minutes of
		// absence, which triggers the idle reward panel.
		GameManager.timer.baseTime = DateTime.Now.AddMinutes(-10);
		Run("resume");
		Assert.NotNull(Find("HouchiResultPanel"));
		Assert.Equal(LocalizeManager.FindUIText("houchi_result"), Text("title"));
		Assert.True(int.Parse(Text("battleNumText")) > 0);
		Assert.True(Party.Money > money);
		Assert.Contains("Legend:", Text("itemText"));
		// Rewards past the int range are added whole: 30000 a battle over the 100000 battles cap.
		money = Party.Money;
		// Three stocked results, each with 30000 experience and money, give the average that the
		// reward uses per battle.
		for (int i = 0; i < 3; i++) Party.StockBattleResult(30000, 30000, 0.03f);
		Party.AddHouchiOrSkipResult(60, true);
		// 30000 × 100000 is 3,000,000,000, above `int.MaxValue` (2,147,483,647), so money and the
		// experience text must hold it as a 64-bit sum.
		Assert.True(Party.Money >= money + 3000000000L);
		Assert.Equal("3000000000", Text("experienceTxt"));
		// That much experience pushes the party to the level cap of 999.
		Assert.Equal(999, Party.Level);
	}

	[Fact]
	public void SkipNeedsThreeBattlesThenSpendsADiamond()
	{
		// With no battles stocked yet, the skip is refused and no diamond is taken.
		Run("call BattleCtrl.SkipBattle 60");
		Assert.Contains("At least 3 battle", Notifications());
		Assert.Equal(5, Diamonds);
		// After levelling up, ninety frames give the three finished battles a skip needs.
		Run("call DebugCtrl.Levelup", "wait 90");
		var diamonds = Diamonds;
		Run("call BattleCtrl.SkipBattle 60");
		// One diamond spent and one gained leave the count unchanged after a successful skip.
		Assert.Equal(diamonds - 1 + 1, Diamonds);
		Assert.Contains(20, GameManager.trophyManager.trophy);
		Assert.Equal(LocalizeManager.FindUIText("skip_result"), Text("title"));
	}

	[Fact]
	public void ChangeMapMovesTheNextFight()
	{
		// Clearing first unlocks the map; choosing it sets place 15 and closes the changer, which
		// earns trophy 1.
		Run("call DebugCtrl.Clear", "open PlaceChanger", "call PlaceChanger.InitZoneList", "tap ZoneSelectButton", "tap MapSelectButton");
		Assert.Equal(15, GameManager.placeId);
		Assert.Null(Find("PlaceChanger"));
		Assert.Contains(1, GameManager.trophyManager.trophy);
		// The new place takes effect at the next fight, so frames pass before the place name is
		// read.
		Run("wait 60");
		Assert.Equal(GameManager.placeDatabase.FindPlace(15).LocalizedName(), Text("placeText"));
	}

	[Fact]
	public void FirstBossWinGivesADiamondAndOpensTheNextPlace()
	{
		Run("call DebugCtrl.Levelup", "call DebugCtrl.Clear");
		var diamonds = Diamonds;
		WinBoss15();
		Assert.Contains(15, GameManager.cleardPlaceId);
		Assert.Contains(30, GameManager.trophyManager.trophy);
		// Two over the count before the fight: one from the first boss win and one more alongside
		// it.
		Assert.Equal(diamonds + 1 + 1, Diamonds);
		// After the win, the zone list shows place 16 as the next place.
		Run("open PlaceChanger", "call PlaceChanger.InitZoneList", "tap ZoneSelectButton");
		Assert.Equal(GameManager.placeDatabase.FindPlace(16).LocalizedName(), Text("placeName"));
	}

	[Fact]
	public void ReviewPromptAsksTwiceAndGivesFiveDiamonds()
	{
		Run("call DebugCtrl.Levelup", "call DebugCtrl.Clear");
		WinBoss15();
		// The first OK moves the prompt to its second text, and only the second OK pays the five
		// diamonds and closes the panel.
		Assert.Equal(LocalizeManager.FindUIText("review_1"), Text("description"));
		Run("tap OKButton");
		Assert.Equal(LocalizeManager.FindUIText("review_2"), Text("description"));
		var diamonds = Diamonds;
		Run("tap OKButton");
		Assert.Equal(diamonds + 5, Diamonds);
		Assert.Null(Find("ConfirmPanel"));
	}

	[Fact]
	public void DebugPanelLevelsGivesDiamondsMercenariesAndClears()
	{
		Run("call DebugCtrl.Levelup", "call DebugCtrl.AddDia", "call DebugCtrl.AddMercenary", "call DebugCtrl.Clear");
		Assert.True(Party.Level > 100);
		// At least 105 diamonds: the starting five plus at least 100 from `AddDia`.
		Assert.True(Diamonds >= 105);
		Assert.Equal(10, Party.players.Count);
		// Places 0 through 14 are all marked cleared by the debug clear.
		Assert.True(Enumerable.Range(0, 15).All(GameManager.cleardPlaceId.Contains));
	}

	[Fact]
	public void HelpIsOpenedAndQuitSaves()
	{
		// Console output is captured so the help call's `OpenURL` line can be read; the `finally`
		// block restores the real writer even if a step throws.
		var output = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut(output);
		try
		{
			Run("tap MiscMenu", "call MiscCtrl.OpenHelp", "call MiscCtrl.QuitGame");
		}
		finally
		{
			Console.SetOut(stdout);
		}
		Assert.Contains("OpenURL: http://help.example/game-help/", output.ToString());
		// Quitting sets the engine's quit flag and also writes the save file.
		Assert.True(UnityEngine.Engine.Quitting);
		Assert.True(File.Exists(GameDataManager.path));
	}
}
