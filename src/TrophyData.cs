/*
 * Defines trophy numbers as constants and a static table pairing each number with a UI text key
 * and a diamond reward. FindFromNumber looks a trophy up in that table by number. The numbers are
 * grouped in ranges with gaps, so they work as identifiers, not as indexes into the table.
 */
using UnityEngine;
using System.Linq;

public class TrophyData 
{
	/// <summary>
	/// Number is the trophy identifier that callers match against the constants below.
	/// </summary>
	public int Number { get; private set;}
	public string Description { get; private set;}
	/// <summary>
	/// Diamond is the number of diamonds granted when this trophy is first cleared.
	/// </summary>
	public int Diamond { get; private set;}

	public TrophyData(int number, string description, int diamond)
	{
		this.Number = number;
		this.Description = description;
		this.Diamond = diamond;
	}

	// マップを初めて移動した
	public const int FIRST_MAP_CHANGE = 1;
	// ステ振りをリセットした
	public const int FIRST_SKILL_RESET = 2;
	// 装備を一回改善した
	public const int FIRST_EQUIP_IMPROVE = 3;
	// 装備を初めて売却した
	public const int FIRST_EQUIP_SELL = 4;
	// レベル10
	public const int LEVEL_10 = 11;
	public const int LEVEL_50 = 12;
	public const int LEVEL_100 = 13;
	public const int LEVEL_200 = 14;
	public const int LEVEL_300 = 15;
	public const int LEVEL_500 = 16;
	public const int LEVEL_700 = 17;
	public const int LEVEL_900 = 18;
	public const int LEVEL_999 = 19;

	/** Reset Achievement **/
	public const int SKIP_1 = 20;

	/** Boss Achievement **/
	// 初めてボスを倒した
	public const int FIRST_BOSS_KILL = 30;

	/** Clear Achievement **/
	// 地獄クリア
	public const int HELL_CLEAR = 31;

	// 火山クリア
	public const int VOLCANO_CLEAR = 32;
	// クリア
	public const int GAME_CLEAR = 33;

	/** Equipment Achievement **/
	// アイテムを初めて強化MAXにした
	public const int FIRST_ITEM_MAX_ENHANCE = 40;
	// アイテムレベル50
	public const int ITEM_50 = 41;
	public const int ITEM_70 = 42;
	public const int ITEM_100 = 43;

	// 要約
	public static readonly TrophyData[] trophyDataTable = new[] {
		new TrophyData(FIRST_MAP_CHANGE, "trophy_1", 1),
		new TrophyData(FIRST_SKILL_RESET, "trophy_2", 5),
		new TrophyData(FIRST_EQUIP_IMPROVE, "trophy_3", 1),
		new TrophyData(FIRST_EQUIP_SELL, "trophy_4", 1),
		new TrophyData(LEVEL_10, "trophy_11", 1),
		new TrophyData(LEVEL_50, "trophy_12", 2),
		new TrophyData(LEVEL_100, "trophy_13", 3),
		new TrophyData(LEVEL_200, "trophy_14", 4),
		new TrophyData(LEVEL_300, "trophy_15", 5),
		new TrophyData(LEVEL_500, "trophy_16", 10),
		new TrophyData(LEVEL_700, "trophy_17", 10),
		new TrophyData(LEVEL_900, "trophy_18", 10),
		new TrophyData(LEVEL_999, "trophy_19", 100),
		new TrophyData(SKIP_1, "trophy_20", 1),
		new TrophyData(FIRST_BOSS_KILL, "trophy_30", 1),
		new TrophyData(HELL_CLEAR, "trophy_31", 2),
		new TrophyData(VOLCANO_CLEAR, "trophy_32", 3),
		new TrophyData(GAME_CLEAR, "trophy_33", 10),
		new TrophyData(FIRST_ITEM_MAX_ENHANCE, "trophy_40", 1),
		new TrophyData(ITEM_50, "trophy_41", 2),
		new TrophyData(ITEM_70, "trophy_42", 5),
		new TrophyData(ITEM_100, "trophy_43", 10)
	};

	public static TrophyData FindFromNumber(int num)
	{
		// First throws InvalidOperationException when no entry matches, so only numbers present in
		// this table may be passed; every constant above has an entry.
		return trophyDataTable.First( t => t.Number == num);
	}
}
