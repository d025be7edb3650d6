// Stand-in for the leaderboard and achievement service: keeps and writes what was posted.
using System.Collections.Generic;

public static class PlayGamesScript
{
    public static List<string> posted = new List<string>();

    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Post("score " + score + " to " + leaderboardId);
    }

    public static void UnlockAchievement(string id)
    {
        Post("achievement " + id);
    }

    static void Post(string what)
    {
        posted.Add(what);
        System.Console.WriteLine("play games: " + what);
    }
}
