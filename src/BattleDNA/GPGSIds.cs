/*
 * Holds named string constants for achievement and leaderboard identifiers in one static class, so
 * callers refer to each id by field name instead of repeating the literal text.
 */
namespace BattleDNA {
	public static class GPGSIds {
		public const string achievement_hell_clear = "ACHIEVEMENT_HELL_CLEAR_ID";
		public const string achievement_10_followers = "ACHIEVEMENT_10_FOLLOWERS_ID";
		public const string achievement_level_100 = "ACHIEVEMENT_LEVEL_100_ID";
		public const string leaderboard_cleared_map_num = "LEADERBOARD_CLEARED_MAP_NUM_ID";
		public const string achievement_skill_respec = "ACHIEVEMENT_SKILL_RESPEC_ID";
		public const string achievement_skip_battle = "ACHIEVEMENT_SKIP_BATTLE_ID";
		public const string leaderboard_level = "LEADERBOARD_LEVEL_ID";
	}
}
