/// <summary>
/// Holds seven compile-time string constants, six named for achievements and one for a leaderboard;
/// callers compile these values in, so changing one needs referencing assemblies rebuilt.
/// </summary>
public static class GPGSIds
{
	public const string achievement_50_gold = "ACHIEVEMENT_50_GOLD_ID";

	public const string achievement_50_skeletons = "ACHIEVEMENT_50_SKELETONS_ID";

	public const string achievement_50_elite_skeletons = "ACHIEVEMENT_50_ELITE_SKELETONS_ID";

	public const string achievement_50_bats = "ACHIEVEMENT_50_BATS_ID";

	public const string achievement_50_caterpillars = "ACHIEVEMENT_50_CATERPILLARS_ID";

	public const string achievement_50_fat_dragons = "ACHIEVEMENT_50_FAT_DRAGONS_ID";

	public const string leaderboard_leaderboard = "LEADERBOARD_LEADERBOARD_ID";
}
