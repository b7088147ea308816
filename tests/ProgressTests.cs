/*
 * Checks distance- and score-driven progress: the boss and its camera effect, achievement unlocks
 * with their banner and success sound, progress stored across restarts, and the achievement cards
 * that equip ball skins. TravelledAlready moves the round's recorded start position, so the next
 * frame reads the ball as having covered that distance. Achievements is a string of 0/1 flags, one
 * per achievement.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : SceneTest
{
    static RetroCameraEffect Effect => Camera.main.GetComponent<RetroCameraEffect>();

    /// <summary>Counts the distance as if the round had started that far back.</summary>
    static void TravelledAlready(int distance) => Master.gameStartPosX = (int)At.x + distance;

    /// <summary>
    /// Past 801 units the boss appears 74 to 76 units ahead and the effect rises to 30 and 3. Ten
    /// seconds later the boss script is gone, at least 10000 points have been paid, flag 3 is set,
    /// and the effect drops to 4 and .2.
    /// </summary>
    [Fact]
    public void TheBossAppearsPast800RaisesTheEffectAndPaysOnceItIsPassed()
    {
        PassThroughCylinders();
        StartOnClearTrack();
        Run("wait 0.1");
        Assert.Null(GameObject.FindWithTag("boss"));
        TravelledAlready(801);
        Run("wait 0.1");
        var boss = GameObject.FindWithTag("boss");
        Assert.InRange(boss.transform.position.x, At.x - 76, At.x - 74);
        Assert.Equal(30f, Effect.appliedChromaticAberration);
        Assert.Equal(3f, Effect.appliedDisplacementAmplitude);
        Run("wait 10");
        Assert.Null(boss.GetComponent<HackermanMaster>());
        Assert.True(Score.score >= 10000);
        Assert.Equal('1', Achievements[3]);
        Assert.Equal(4f, Effect.appliedChromaticAberration);
        Assert.Equal(.2f, Effect.appliedDisplacementAmplitude);
    }

    [Fact]
    public void AchievementsUnlockOnceWithABannerAndAreReadBackAfterARestart()
    {
        Run("click ScoreMaster enterHighscoreCanvas", "click ScoreMaster goBackFromHighscoreCanvas");
        // On fresh progress only the first flag is set.
        Assert.Equal("10000", Achievements);
        StartOnClearTrack();
        // 501 units sets flag 2 and shows the banner. Then 5001 points and 1001 units set flags 1
        // and 4, so three unlocks give three Success sounds.
        TravelledAlready(501);
        Run("wait 0.1");
        Assert.Equal("10100", Achievements);
        Assert.Equal("Achievement Unlocked!", Find<Text>("achievementText").text);
        Score.incScoreBy(5001);
        TravelledAlready(1001);
        Run("wait 0.1");
        Assert.Equal("11101", Achievements);
        Assert.Equal(3, Sounds.Count(s => s == "Success"));
        Run("wait 5.1");
        Assert.Equal("", Find<Text>("achievementText").text);

        // After a restart the flags are read back, and unlockedSkinsArray mirrors "11101" digit by
        // digit.
        Run("click GameMaster restartGameFromMainMenu");
        Assert.Equal("11101", Achievements);
        Assert.Equal(new[] { 1, 1, 1, 0, 1 }, Find<SkinMaster>("SkinMaster").unlockedSkinsArray);
        StartOnClearTrack();
        TravelledAlready(1001);
        Run("wait 0.1");
        // Reaching 1001 units again plays no success sound, because the flag is already set.
        Assert.DoesNotContain("Success", Sounds);
    }

    [Fact]
    public void UnlockedCardsGrowAtTheCentreAndEquipTheirSkinWhichComesBackAtTheNextStart()
    {
        // Progress is stored before the restart, so the reloaded scene reads "10100", with card 3
        // unlocked.
        PlayerPrefs.SetString("myUnlockedAchievements", "10100");
        Run("click GameMaster restartGameFromMainMenu", "click SkinMaster showAchievementCanvas");
        Assert.True(Find<Canvas>("AchievementCanvas").enabled);
        Assert.All(GameObject.FindGameObjectsWithTag("cardSphere"), s => Assert.True(s.activeInHierarchy));
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("cardSphere").Length);
        // Scrolling to 0.5 centres democard3, which grows to 1.15 to 1.2 while democard1 stays
        // below 1.05.
        Run("scroll 0.5", "wait 0.3");
        var card = Find<cardSizer>("democard3");
        Assert.InRange(card.transform.localScale.x, 1.15f, 1.2f);
        Assert.True(Find<cardSizer>("democard1").transform.localScale.x < 1.05f);
        Assert.True(card.cardEquipText.enabled);
        Assert.True(GameObject.Find("mass3").activeInHierarchy);
        Run("click democard3 OnEquipClick");
        // Only one card holds the outline. Equipping skin 3 also sets the ball's mass to 1.25, and
        // both survive a restart.
        Assert.True(card.isEquipped && card.GetComponent<Outline>().enabled);
        Assert.False(Find<cardSizer>("democard1").isEquipped || Find<Outline>("democard1").enabled);
        Assert.StartsWith("Skin3", Ball.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(1.25f, Body.mass);

        Run("click SkinMaster goBackFromAchievementCanvas", "click GameMaster restartGameFromMainMenu");
        Assert.StartsWith("Skin3", Ball.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(1.25f, Body.mass);
        Assert.True(Find<cardSizer>("democard3").isEquipped);
        Assert.True(Find<Canvas>("MainMenuCanvas").enabled);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("cardSphere"), s => s.activeInHierarchy);

        // Going back to the default skin restores Skin1, mass 1 and a stored lastEquippedSkin of
        // 0.
        Run("click SkinMaster showAchievementCanvas", "click democard1 OnEquipClickDefaultSkin");
        Assert.StartsWith("Skin1", Ball.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(1f, Body.mass);
        Assert.Equal(0, PlayerPrefs.GetInt("lastEquippedSkin"));
    }

    [Fact]
    public void ALockedCardShowsItsAchievementSideInRedWithABlackSphereAndOffersNoEquip()
    {
        // On fresh progress, a scroll of 0.25 centres democard2, which is locked. Its achievement
        // side shows, its mass side is inactive, so Find returns null, and the card has no equip
        // text.
        Run("click SkinMaster showAchievementCanvas", "scroll 0.25", "wait 0.3");
        var card = Find<cardSizer>("democard2");
        Assert.True(GameObject.Find("achievement2").activeInHierarchy);
        Assert.Null(GameObject.Find("mass2"));
        Assert.Equal(178 / 255f, card.GetComponent<Image>().color.r, 3);
        Assert.Equal(0f, GameObject.Find("sphere2").GetComponent<MeshRenderer>().sharedMaterial.color.r);
        Assert.InRange(card.transform.localScale.x, 1.15f, 1.2f);
        Assert.False(card.cardEquipText.enabled);
        // Card 1 is unlocked, so its achievement side stays hidden.
        Assert.Null(GameObject.Find("achievement1"));
    }
}
