/// <summary>
/// Plain data holder for a player's best score and a string of unlocked achievements.
/// </summary>
public class PlayerProgress
{
    public int myHighscore;
    public string myUnlockedAchievements;
}
