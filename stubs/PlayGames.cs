// Stand-in for the Play Games plugin (PlayGameServices, GPGManager, GPGScore; a sign-in and
// leaderboard service, not rebuilt): a local player signs in at once and each leaderboard keeps the
// score last submitted to it, in memory.
using System;
using System.Collections.Generic;

public class GPGScore
{
}

public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent;
    public static event Action<string, string> submitScoreFailedEvent, loadScoresFailedEvent;
    public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
    public static event Action<List<GPGScore>> loadScoresSucceededEvent;

    internal static void SignedIn(string player)
    {
        authenticationSucceededEvent?.Invoke(player);
    }

    internal static void ScoreSubmitted(string leaderboardId, Dictionary<string, object> result)
    {
        submitScoreSucceededEvent?.Invoke(leaderboardId, result);
    }
}

public static class PlayGameServices
{
    static bool signedIn;
    static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();

    public static bool isSignedIn()
    {
        return signedIn;
    }

    public static void authenticate()
    {
        signedIn = true;
        Console.WriteLine("Play Games: signed in as the local player");
        GPGManager.SignedIn("local player");
    }

    public static void submitScore(string leaderboardId, long score)
    {
        scores[leaderboardId] = score;
        GPGManager.ScoreSubmitted(leaderboardId, new Dictionary<string, object> { { "score", score } });
    }

    public static void showLeaderboards()
    {
        // This prints each board's last submitted score to the console, in ordinal key order. The
        // plugin would instead open the Play Games leaderboard screen.
        foreach (KeyValuePair<string, long> board in scores)
        {
            Console.WriteLine("leaderboard " + board.Key + ": " + board.Value);
        }
    }

    internal static void Reset()
    {
        signedIn = false;
        scores.Clear();
    }
}
