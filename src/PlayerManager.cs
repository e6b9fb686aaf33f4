/*
 * Holds the account-wide progress shared by all party members: level, experience, money, skill
 * points and the roster with its formation positions. Experience gains go through
 * AddExperienceAndSetLevel, which repeatedly calls LevelUp. Each level-up rescales every player's
 * base stats from the level table times that player's modifiers. The last three battle results are
 * kept in a queue, and AggregateBattleResult averages them. AddHouchiOrSkipResult uses that
 * average to grant experience, money and item drops for an idle or skipped period in one step.
 * Diamond currency goes through the store inventory instead of a field here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Soomla.Store;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One battle's rewards and its duration in seconds, as stored for offline estimates.
/// </summary>
public class BattleResult
{
    public int experience;
    public int money;
    public float elapsedSecond;

    public BattleResult() {}
    public BattleResult(int e, int m, float elapsed)
    {
        this.experience = e;
        this.money = m;
        this.elapsedSecond = elapsed;
    }

}

public class PlayerManager : MonoBehaviour
{

    private const int MAXSTARTERNUM = 5;

	private const int MAXPLAYERNUM = 10;

    /// <summary>
    /// Number of recent battles kept; AggregateBattleResult divides its sums by this count.
    /// </summary>
    private const int STOCK_BATTLE_RESULT = 3;

    public List<Player> players;

    public Queue<BattleResult> battleResults;

    public PlayerManager()
    {
        this.players = new List<Player>();
        this.battleResults = new Queue<BattleResult>();
        this.Level = 1;
        this.Money = 0L;
    }

    public int CurrentExp { get; set; }

    public int Level { get; set; }

    public long Money { get; set; }

    public int SkillPoint { get; set; }

    public int AverageExp { get; set; }

    public int AverageMoney { get; set; }

    /// <summary>
    /// Resets progress to level 1 with no skill points, an empty roster and an empty result
    /// history, then adds player 1 at position 0 as the only member.
    /// </summary>
    public void Rebirth()
    {
        players = new List<Player>();
        battleResults = new Queue<BattleResult>();
        this.Level = 1;
        this.CurrentExp = 0;
        this.Money = 0L;
        this.SkillPoint = 0;
        AddPlayer(GameManager.playerDatabase.GenerateWithPosition(1, 0));
    }

    public void Initialize(GameDataContainer gameDataContainer)
    {
        this.players = gameDataContainer.players;
        this.CurrentExp = gameDataContainer.totalExp;
        this.Level = gameDataContainer.level;
        this.Money = gameDataContainer.money;
        this.SkillPoint = gameDataContainer.skillpoint;

        // Saved data without results keeps whatever queue is already assigned.
        if (gameDataContainer.battleResults != null)
        {
            this.battleResults = new Queue<BattleResult>(gameDataContainer.battleResults);
        }
    }

    /// <summary>
    /// Starterのプレイヤーを取得
    /// </summary>
	/// <returns>The starter.</returns>
	public List<BaseCharacter> Starter()
    {
		// A position of -1 means benched; every other value counts as a starter.
		List<BaseCharacter> Starter = new List<BaseCharacter>();
        foreach (BaseCharacter b in this.players)
        {
            if (b.Position != -1)
            {
                Starter.Add(b);
            }
        }
        return Starter;
    }

    /// <summary>
    /// プレイヤーを仲間に加える
    /// </summary>
	/// <returns><c>true</c>, if character was added, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	public bool AddPlayer(Player character)
    {
        // The roster is limited to 50; SetFirstLevel then scales the newcomer's base stats to the
        // current account level.
        if (players.Count >= 50)
        {
            Debug.Log("Over Max character num");
            return false;
        }
        SetFirstLevel(character);
        players.Add(character);
        return true;
    }

    public Player Hero()
    {
        // Single throws unless exactly one player has id 1.
        return players.Single(player => player.Id == 1);
    }

    public int TotalStrength()
    {
        int sum = 0;
        foreach (Player b in this.Starter())
        {
            sum += b.TotalStrength();
        }
        return sum;
    }

    /// <summary>
    /// Characterのpositionを更新する
    /// </summary>
	/// <returns><c>true</c>, if position was set, <c>false</c> otherwise.</returns>
	/// <param name="character">Character.</param>
	/// <param name="position">Position.</param>
	public bool SetPosition(BaseCharacter character, int position)
    {
        // The limit applies only to a benched character being placed; a starter changing position
        // is never refused here.
        if (this.CountPositionedCharacter() >= MAXSTARTERNUM && character.Position == -1)
        {
            Debug.Log("Exceed Max starter num");
            return false;
        }

        // Any other player already on the target position is benched, so the slot ends up holding
        // only this character.
        foreach (BaseCharacter b in this.players)
        {
            if (b.Position == position)
            {
                b.Position = -1;
                Debug.Log("Already set same position another character, removed it");
            }
        }
        character.Position = position;
        return true;

    }

    public int CountPositionedCharacter()
    {
        int count = 0;
        foreach (BaseCharacter b in this.players)
        {
            if (b.Position != -1)
            {
                count += 1;
            }
        }
        return count;
    }

    public void StockBattleResult(int exp, int money, float elapsedSecond)
    {
        BattleResult result = new BattleResult(exp, money, elapsedSecond);
        // Keeps a sliding window: once three results are stored, the oldest is dropped before the
        // new one is added.
        if (this.battleResults.Count >= STOCK_BATTLE_RESULT)
        {
            this.battleResults.Dequeue();
        }
        this.battleResults.Enqueue(result);
    }

    public bool IsMaxBattleStock()
    {
        // With fewer than three stored results, the player sees a notification and false is
        // returned.
        if (this.battleResults.Count < STOCK_BATTLE_RESULT)
        {
            CommonCtrl.instance.CreateNotification("No battle results. At least 3 battle needed");
            return false;
        }
        return true;
    }

    public void AddHouchiOrSkipResult(int elapseMin, bool isHouchi)
    {
        HouchiResult houchiResult = BattleCtrl.instance.houchiResultScript;
        if (isHouchi)
        {
            houchiResult.title.text = LocalizeManager.FindUIText("houchi_result");
        } 
        else 
        {
            houchiResult.title.text = LocalizeManager.FindUIText("skip_result");
        }

        BattleResult result = AggregateBattleResult();
        if (result == null)
        {
            return;
        }
        // Elapsed minutes become a battle count from the average battle duration, capped at
        // 100000.
        int battleNum = CalcBattleNum(result.elapsedSecond, elapseMin);

        if (battleNum > 100000) {
            battleNum = 100000;
        }

        this.StartCoroutine(CalcResult(battleNum, result));
    }

	/// <summary>
	/// Adds clamped experience and money, rolls drops for the current place and tries to keep each
	/// item. Items GetItem refuses are counted as sold. The body has no yield before its end, so
	/// StartCoroutine runs it to completion at once.
	/// </summary>
	private IEnumerator CalcResult(int battleNum, BattleResult result)
	{
		// The clamp keeps CurrentExp from passing int.MaxValue; 500 exp per battle over 300
		// battles adds 150000 unless less room remains.
		AddExperienceAndSetLevel((int)Math.Min((long)result.experience * battleNum, int.MaxValue - CurrentExp));
		this.Money += (long)result.money * battleNum;
		List<BaseCharacter> enemies = GameManager.placeDatabase.SearchEnemies(GameManager.placeId);
		List<BaseEquip> acquiredEquips = BattleCtrl.instance.ShortItemDrop(enemies, battleNum);
		List<BaseEquip> acquiredEquipsAfterSell = new List<BaseEquip>();
		List<BaseEquip> selledEquips = new List<BaseEquip>();
		foreach (BaseEquip eq in acquiredEquips)
		{
			bool isGetItem = BattleCtrl.instance.GetItem(eq);
			if (isGetItem)
			{ 
				acquiredEquipsAfterSell.Add(eq);
			}
			else
			{
				selledEquips.Add(eq);
			}
		}

		HouchiResult houchiResult = BattleCtrl.instance.houchiResultScript;
		houchiResult.battleNumText.text = battleNum.ToString();
		// The displayed experience is the unclamped product of per-battle experience and battle
		// count.
		houchiResult.experienceTxt.text = ((long)result.experience * battleNum).ToString();
		houchiResult.moneyText.text = ((long)result.money * battleNum).ToString();

		int legendNum = 0, rareNum = 0, magicNum = 0, normalNum = 0;
		foreach (BaseEquip b in acquiredEquipsAfterSell)
		{
			// Rarities 3 to 0 map to legend, rare, magic and normal; other values are not counted.
			switch (b.Rarity)
			{
				case 3:
					legendNum += 1;
					break;
				case 2:
					rareNum += 1;
					break;
				case 1:
					magicNum += 1;
					break;
				case 0:
					normalNum += 1;
					break;
			}
		}
		houchiResult.itemText.text = "Legend:" + legendNum
			+ "\nRare:" + rareNum
			+ "\nMagic:" + magicNum
			+ "\nNormal:" + normalNum
			+ "\nSold:" + selledEquips.Count;

		BattleCtrl.instance.houchiResult.SetActive(true);
		BattleCtrl.instance.InitStats();
		BattleCtrl.instance.InitExpGauge();

		yield break;
	}

    /// <summary>
    /// time is in seconds: 3600 with a 12-second average gives 300 battles, returned as experience
    /// times 300 and money times 300. Missing history or a zero duration yields (0, 0).
    /// </summary>
    public KeyValuePair<int, int> CalcAverageBattleResult(int time)
    {
        BattleResult result = AggregateBattleResult();
        if (result == null)
        {
            return new KeyValuePair<int, int>(0, 0);
        }
        if (result.elapsedSecond == 0) 
        {
            return new KeyValuePair<int, int>(0, 0);
        }

        int oneBattleNum = (int)(time / result.elapsedSecond);
        return new KeyValuePair<int, int>(result.experience * oneBattleNum, result.money * oneBattleNum);
    }

    /// <summary>
    /// 何回戦闘出来るかを計算する
    /// </summary>
    public int CalcBattleNum(double oneBattleTime, int houchiMin)
    {
        if (oneBattleTime == 0)
        { 
            return 0;
        }
        // Minutes become seconds: 60 minutes at 12 seconds per battle is 3600 / 12 = 300 battles.
        int elapseSec = houchiMin * 60;
        return (int)(elapseSec / oneBattleTime);
    }

    public BattleResult AggregateBattleResult()
    {
        if (this.battleResults == null
            || this.battleResults.Count == 0)
        {
            return null;
        }

        // Experience and money are summed over all results, but only battles that earned
        // experience add their duration.
        BattleResult result = new BattleResult(0, 0, 0);
        int noExpCount = 0;
        foreach (BattleResult b in this.battleResults)
        {
            result.experience += b.experience;
            result.money += b.money;
            if (b.experience == 0)
            {
                noExpCount += 1;
                continue;
            }
            else
            {
                result.elapsedSecond += b.elapsedSecond;
            }
        }

        // Scales the counted time up to three battles: with durations 10 and 20 plus one zero-exp
        // result, 30 / 2 * 3 = 45, averaging 15 seconds. Three zero-exp results give null, as no
        // duration is known.
        if (noExpCount == 1)
        {
            result.elapsedSecond = (result.elapsedSecond / 2) * 3;
        }
        else if (noExpCount == 2)
        {
            result.elapsedSecond = result.elapsedSecond * 3;
        }
        else if (noExpCount == 3)
        {
            return null;
        }

        return new BattleResult(result.experience / STOCK_BATTLE_RESULT, result.money / STOCK_BATTLE_RESULT, result.elapsedSecond / STOCK_BATTLE_RESULT);
    }

    /// <summary>
    /// Gets the experience, checks if levelup.
    /// </summary>
    public bool AddExperienceAndSetLevel(int experience)
    {
        bool hasLevelUp = false;

        this.AddExperience(experience);
        // Each LevelUp call consumes one level's experience, so a large gain can raise several
        // levels.
        while (this.LevelUp())
        {
            hasLevelUp = true;
        }
        return hasLevelUp;
    }

    private void AddExperience(int experience)
    {
        CurrentExp += experience;
    }

    public int NextLevelExpFromCurrent()
    {
        if (Level >= 999)
        {
            return 0;
        }
        // The row for the next level holds the experience needed for that step, since CurrentExp
        // is reduced by it on each level-up.
        Entity_Level.Param param = this.gameObject.GetComponent<LevelDatabase>().FindLevelEntity(Level + 1);
        return param.experience - this.CurrentExp;
    }

    /// <summary>
    /// Levels up if acquired enough exp. Changes base hp, power and defence of players
    /// </summary>
    public bool LevelUp() {
        // Level 999 is the cap; at or past it no row is looked up.
        if (this.Level >= 999) {
            return false;
        }
		PlayerDatabase playerDatabase = this.gameObject.GetComponent<PlayerDatabase>();
        Entity_Level.Param param = this.gameObject.GetComponent<LevelDatabase>().FindLevelEntity(Level + 1);

        if (param.experience <= CurrentExp)
        {
            // Leftover experience carries into the next level, and each level grants one skill
            // point.
            CurrentExp = CurrentExp - param.experience;
            Level += 1;
			SkillPoint += 1;

			if (Level == 10)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_10);
		    }
			else if (Level == 50)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_50);
		    }
			else if (Level == 100)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_100);
		    }
			else if (Level == 200)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_200);
		    }
			else if (Level == 300)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_300);
		    }
			else if (Level == 500)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_500);
		    }
			else if (Level == 700)
			{
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_700);
		    }
			else if (Level == 900) {
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_900);
			}
			else if (Level == 999) {
			    GameManager.trophyManager.Clear(TrophyData.LEVEL_999);
			}
            // Base stats come from the new level's row times the player's modifiers: a row hp of
            // 400 with hpModifier 1.2 gives 480.
            foreach (Player player in this.players)
            {
				PlayerModifier playerModifier = playerDatabase.GetModifier(player.Id);
                player.BaseHP = (int)(param.hp * playerModifier.hp);
                player.BasePower = (int)(param.power * playerModifier.power);
                player.BaseDefence = (int)(param.defence * playerModifier.defence);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public float RemainLvup()
    {
        if (Level >= 999) {
            return 0;
        }

        Entity_Level.Param param = this.gameObject.GetComponent<LevelDatabase>().FindLevelEntity(Level + 1);

        // Progress toward the next level as a fraction: 50 of 200 gives 0.25.
        return (float)CurrentExp / param.experience;
    }

    public void SetFirstLevel(Player player)
    {
		PlayerDatabase playerDatabase = this.gameObject.GetComponent<PlayerDatabase>();
        // Uses the next level's row as LevelUp does, falling back to the current level's row when
        // the next one is missing, so a newcomer matches the others' scaling.
        Entity_Level.Param param = this.gameObject.GetComponent<LevelDatabase>().FindLevelEntity(this.Level + 1);
        if (param == null)
        {
            param = this.gameObject.GetComponent<LevelDatabase>().FindLevelEntity(this.Level);
        }
		PlayerModifier playerModifier = playerDatabase.GetModifier(player.Id);
        player.BaseHP = (int)(param.hp * playerModifier.hp);
        player.BasePower = (int)(param.power * playerModifier.power);
        player.BaseDefence = (int)(param.defence * playerModifier.defence);
    }

	public bool SpentMoney(int amount)
    {
        // Deducts only when the full amount is available; otherwise money is untouched.
        if (amount <= Money)
        {
            this.Money -= amount;
            return true;
        }
        return false;
    }

    public bool AddDiamond(int amount)
    {
        // Always reports true; the balance itself lives in the store inventory.
        StoreInventory.GiveItem(DiamondAssets.CURRENCY_ID, amount);
        return true;
    }

    public bool SpentDiamond(int amount)
    {
        // Checks the balance first, so an amount larger than the balance is refused and nothing is
        // taken.
        if (StoreInventory.GetItemBalance("diamond_currency_id") >= amount)
        {
            StoreInventory.TakeItem("diamond_currency_id", amount);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Multiplier of 1.0 plus every starter's drop bonus and the rebirth bonus, capped at 1000;
    /// bonuses of 0.3 and 0.2 give 1.5.
    /// </summary>
    public double TotalDropRate()
    {
        double d = 1.0;
        d += Starter().Cast<Player>().Sum(p => p.TotalDropModifier()) 
            + GameManager.rebirthManager.TotalDropUprate();
        if (d >= 1000) { 
             d = 1000;
        }
        return d;
    }

    public double TotalExpMod()
    {
        double d = 1.0;
        d += Starter().Cast<Player>().Sum(p => p.TotalExpModifier()) 
            + GameManager.rebirthManager.TotalExpUprate();
        if (d >= 1000) { 
            d = 1000;
        }
        return d;
    }

    public double TotalMoneyMod()
    {
        double d = 1.0;
        d += Starter().Cast<Player>().Sum(p => p.TotalMoneyModifier()) 
            + GameManager.rebirthManager.TotalMoneyUprate();
        if (d >= 1000) { 
             d = 1000;
        }
        return d;
    }

    public void ResetSkill()
    {
        ActiveSkill skill = GameManager.skillDatabase.GenerateActiveSkill(1);
        skill.Level++;
        this.Hero().activeSkill = skill;
        this.Hero().activeSkills = new List<ActiveSkill>{skill};
        this.Hero().passiveSkills = new List<PassiveSkill>();
        // Grants one skill point per level gained, so level 20 leaves 19 points; the hero's skills
        // return to skill 1 raised one level, with no passives.
        this.SkillPoint = this.Level - 1;
    }

}
