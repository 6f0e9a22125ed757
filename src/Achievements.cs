using UnityEngine;

/// <summary>
/// Counts the per-level achievement stats and the stars over all sets, and hands each set's
/// leaderboard score on after a win.
/// </summary>
public class Achievements : MonoBehaviour
{
    public static Achievements SP;

    public int rocksHit;
    public int brickChat;
    public int brickScare;
    public int totalStarCount;

    // The sets with a set button: the four episodes and their hidden sets.
    public int[] sets = { 1, 2, 3, 4, 101, 102, 103, 104 };
    private const int levelsPerSet = 18;

    void Awake()
    {
        SP = this;
    }

    /// <summary>
    /// Stars over every set's 18 levels, counted as SetButton counts them: a saved 5 (supernova)
    /// is 3, a saved 4 (unlocked, unplayed) or a missing key is 0.
    /// </summary>
    public int GetTotalStarCount()
    {
        int stars = 0;
        for (int s = 0; s < sets.Length; s++)
        {
            for (int level = 1; level <= levelsPerSet; level++)
            {
                string key = "LS_" + sets[s].ToString() + "_" + level.ToString();
                if (PlayerPrefs.HasKey(key))
                {
                    int levelStars = PlayerPrefs.GetInt(key);
                    if (levelStars == 5)
                    {
                        levelStars = 3;
                    }
                    if (levelStars == 4)
                    {
                        levelStars = 0;
                    }
                    stars += levelStars;
                }
            }
        }
        totalStarCount = stars;
        Debug.Log("Total star count = " + totalStarCount);
        return totalStarCount;
    }

    public void rocksHitReset()
    {
        rocksHit = 0;
    }

    public void rocksHitPlusOne()
    {
        rocksHit++;
    }

    public void brickChatReset()
    {
        brickChat = 0;
    }

    public void brickChatPlusOne()
    {
        brickChat++;
    }

    public void brickScareReset()
    {
        brickScare = 0;
    }

    public void brickScarePlusOne()
    {
        brickScare++;
    }

    /// <summary>
    /// The set's score is the sum of its levels' best scores. It is sent before Puzzles saves the
    /// new best, so the level being won counts with the better of its saved best and this score.
    /// </summary>
    public void submitLeaderboardScore(int set)
    {
        int total = 0;
        for (int level = 1; level <= levelsPerSet; level++)
        {
            int best = PlayerPrefs.GetInt("BS_" + set.ToString() + "_" + level.ToString(), 0);
            if (set == BreakoutGame.SP.setPlayingCurrently && level == BreakoutGame.SP.levelPlayingCurrently)
            {
                best = Mathf.Max(best, BreakoutGame.SP.score);
            }
            total += best;
        }
        Social.ReportScore(total, "Set_" + set, null);
    }
}
