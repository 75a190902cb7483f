/*
 * Each test starts the game through Launch, which resets every static and gives a fresh save
 * folder. It then drives the game with Host.Run commands, or sets SaveLoadScript statics and calls
 * game scripts directly. Checks go against the screen dump, the saved statics or what was printed.
 * All tests share static state, so they depend on the assembly-wide setting that runs tests one at
 * a time. Tests that loop or restart within one method get a full reset of the statics on each
 * restart.
 */
using System.Linq;
using Xunit;

/// <summary>The rules the jobs rest on, related cases together.</summary>
public class RuleTests
{
    /// <summary>
    /// Counts the default ball sprites in the scene, balls in flight included, unlike BallIcons,
    /// which counts the spare-ball icons shown as "Image Ball" lines.
    /// </summary>
    static int Balls(Host game) => game.Show().Split('\n').Count(l => l.StartsWith("Sprite DefaultBall(Clone)"));

    [Fact]
    public void TheTopScoresStayInOrderMarkTheNewOneAndDropTheLowestWhenFull()
    {
        // Terms are accepted but no game is played, so scores are fed straight to ProcessScores.
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        void Score(int points)
        {
            // Arrows are cleared before each score so that only the latest entry can carry one;
            // the single-arrow check below depends on this.
            ScoresScript.ScriptObject.RemoveAllArrows();
            ScoresScript.ScriptObject.ProcessScores(new ScoreData { score = points, date = "1/1/2026" });
        }
        // The scores sort to 50, 30, 10, so the latest score, 30, sits in the second row and gets
        // the arrow.
        foreach (int points in new[] { 50, 10, 30 }) Score(points);
        game.Run("tap Scores");
        string screen = game.Show();
        Assert.Contains("Text Score2Points: 30", screen);
        Assert.Contains("Image Score2Arrow", screen);
        Assert.Single(screen.Split('\n'), l => l.Contains("Arrow:"));
        game.Run("tap CloseScores");

        // Six more make nine entries, and the full-leaderboard achievement is not yet reported;
        // the tenth score, 3, is what reports it.
        foreach (int points in new[] { 9, 8, 7, 6, 5, 4 }) Score(points);
        Assert.DoesNotContain("FILL_LOCAL_LEADERBOARD", Launch.Printed(UnityEngine.Social.ShowAchievementsUI));
        Score(3);
        Assert.Contains("FILL_LOCAL_LEADERBOARD", Launch.Printed(UnityEngine.Social.ShowAchievementsUI));
        // With ten entries, 2 is below the lowest and is dropped; 40 pushes out the lowest (3) and
        // lands second, so the second row carries the arrow again.
        Score(2);
        Score(40);
        Assert.Equal(new[] { 50, 40, 30, 10, 9, 8, 7, 6, 5, 4 }, SaveLoadScript.Scores.Select(s => s.score));
        game.Run("tap Scores");
        Assert.Contains("Image Score2Arrow", game.Show());
    }

    [Fact]
    public void OnlyFinalScoresFrom1To999EnterTheTable()
    {
        // Each pass restarts the game, so Scores starts empty; 0 and 1000 are shown as the final
        // score but not stored, and only 999 is stored.
        foreach (int score in new[] { 0, 1000, 999 })
        {
            Host game = Launch.Playing();
            // With no spare balls left, the single miss ends the game at the score set just before
            // it.
            SaveLoadScript.BallCount = 0;
            MainGameScript.ScriptObject.Score = score;
            game.Miss();
            Assert.Contains("Text FinalScore: " + score, game.Show());
            Assert.Equal(score == 999 ? 1 : 0, SaveLoadScript.Scores.Count);
        }
    }

    [Fact]
    public void ALevelTakesAsMuchExperienceAsItsNumberUpTo100Then100()
    {
        Host game = Launch.Playing();
        PlayerLevelUIScript level = UIScript.ScriptObject.GameplayUI.PlayerLevelUI;
        // Sets level and experience directly, gains the points, then checks both values together.
        void Expect(int startLevel, int startExperience, int gain, int endLevel, int endExperience)
        {
            (SaveLoadScript.Level, SaveLoadScript.Experience) = (startLevel, startExperience);
            level.GainExperience(gain);
            Assert.Equal((endLevel, endExperience), (SaveLoadScript.Level, SaveLoadScript.Experience));
        }
        // Level 3 needs 3 points: 1+1 stays at level 3 with 2, while 2+1 reaches 3 and moves to
        // level 4 with 0; levels 100 and up need 100, so 99+1 at level 100 and at 101 moves up,
        // but 98+1 at 101 does not.
        Expect(3, 1, 1, 3, 2);
        Expect(3, 2, 1, 4, 0);
        Expect(100, 99, 1, 101, 0);
        Expect(101, 98, 1, 101, 99);
        Expect(101, 99, 1, 102, 0);

        // A gain worth two levels: the bar goes round once, shows the new level, then fills to what is left.
        Expect(3, 0, 8, 5, 1);
        // From level 3 with 0, the 8 points pay 3 for level 4 and 4 for level 5, leaving 1 of the
        // 5 that level 5 needs, hence the bar at 0.20 once the animation has run.
        game.Run("wait 0.5");
        string screen = game.Show();
        Assert.Contains("Text Level: 5", screen);
        Assert.Contains("Image LevelUp", screen);
        Assert.Contains("Slider LevelBar: 0.20", screen);
    }

    [Fact]
    public void EachShopBuyIsHiddenWhenItWouldTakeItsCardsPast99()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        // Sets the card counts, then closes and reopens the shop so its buy buttons reflect the
        // new counts.
        string Shop(int extraBall, int twoPoints, int threePoints)
        {
            (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard) = (extraBall, twoPoints, threePoints);
            game.Run("tap CloseShop");
            game.Run("tap Shop");
            return game.Show();
        }
        // At 99 extra-ball cards neither extra-ball buy shows. At 79 two-point cards a card or a
        // pack of 20 still fits (79+20=99). At 80 three-point cards a card fits but a pack would
        // reach 100. The bundle adds 50 of each, so it needs all three counts at 49 or less.
        string screen = Shop(99, 79, 80);
        Assert.DoesNotContain("BuyExtraBallCard", screen);
        Assert.DoesNotContain("BuyExtraBallPack", screen);
        Assert.Contains("Button BuyTwoPtsCard", screen);
        Assert.Contains("Button BuyTwoPtsPack", screen);
        Assert.Contains("Button BuyThreePtsCard", screen);
        Assert.DoesNotContain("BuyThreePtsPack", screen);
        Assert.DoesNotContain("BuyValueBundle", screen);
        Assert.DoesNotContain("BuyValueBundle", Shop(49, 49, 50));
        Assert.Contains("Button BuyValueBundle", Shop(49, 49, 49));
    }

    [Fact]
    public void NoStarIsOfferedAt999Stars()
    {
        // The star count is set through beforePlay, before Play is tapped, so it is already at the
        // cap when the first basket is scored.
        Host game = Launch.Playing(_ => SaveLoadScript.StarCount = 999);
        // Every basket now offers only a star, so a missing star can only come from the 999 cap.
        Launch.Offer("Star");
        game.Basket();
        Assert.DoesNotContain("Sprite Star", game.Show());
        // One below the cap, the next basket offers a star, and catching it lands exactly on 999.
        SaveLoadScript.StarCount = 998;
        game.Basket();
        game.Shoot();
        game.Run("hit Star");
        Assert.Contains("Text StarCount: 999", game.Show());
    }

    [Fact]
    public void MultipleBallsFanOutAndCostOneSpareBallAtMostAndEndTheGameOnce()
    {
        Host game = Launch.Playing();
        Launch.Offer("MultipleBalls");
        game.Basket();
        game.Shoot();
        game.Run("hit MultipleBalls");
        // Turns each pooled ball's velocity into a whole-degree angle, where 90 is straight up;
        // the fan is one ball straight up and one 15 degrees to either side.
        var angles = ObjManagerScript.ScriptObject.BallPool
            .Select(b => b.GetComponent<UnityEngine.Rigidbody2D>().velocity)
            .Select(v => (int)System.MathF.Round(System.MathF.Atan2(v.y, v.x) * 180 / System.MathF.PI)).OrderBy(a => a);
        Assert.Equal(new[] { 75, 90, 105 }, angles);
        // Once the balls land, one ball remains and three spare icons show, one fewer than the
        // four a new game shows.
        game.Run("hit Floor");
        game.Run("wait 2.1");
        Assert.Equal(1, Balls(game));
        Assert.Equal(3, game.BallIcons());

        game.Basket();
        // With no spares left, the floor hit after a multi-ball shot ends the game; the single
        // stored score shows it ended once, not once per ball.
        SaveLoadScript.BallCount = 0;
        game.Shoot();
        game.Run("hit MultipleBalls");
        game.Run("hit Floor");
        game.Run("wait 2.1");
        Assert.Contains("GAME OVER", game.Show());
        Assert.Single(SaveLoadScript.Scores);
    }

    [Fact]
    public void AContinuousShotGivesNewBallsWhileItsTimerRunsWithoutCostingSpareBalls()
    {
        Host game = Launch.Playing();
        Launch.Offer("ContinuousShot");
        game.Basket();
        game.Shoot();
        // The pickup starts a timer shown from 4, hides the spare-ball icons and already has a
        // second ball in play.
        game.Run("hit ContinuousShot");
        string screen = game.Show();
        Assert.Contains("Image SwipeQuicklyBar", screen);
        Assert.Contains("Text SwipeQuicklyTimer: 4", screen);
        Assert.Equal(0, game.BallIcons());
        Assert.Equal(2, Balls(game));
        // A shot while the timer runs adds a ball rather than spending a spare; after the floor
        // hit and wait, one ball is left.
        game.Shoot();
        Assert.Equal(3, Balls(game));
        game.Run("hit Floor");
        game.Run("wait 2.1");
        Assert.Equal(1, Balls(game));

        // Three more seconds run the timer out: the bar and the swipe block are gone, and all four
        // spare icons are back.
        game.Run("wait 3");
        screen = game.Show();
        Assert.DoesNotContain("SwipeQuickly", screen);
        Assert.DoesNotContain("SwipeDisabled", screen);
        Assert.Equal(4, game.BallIcons());
        game.Shoot();
        Assert.Equal("", game.Run("hit Floor"));
    }

    [Fact]
    public void UsingACardWithoutCardsSpendsNothingAndAddsNoBall()
    {
        // Play is tapped without the NoCard step; UseCard with no extra-ball cards leaves four
        // icons and the count at 0.
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        game.Run("tap Play");
        game.Run("tap UseCard");
        Assert.Equal(4, game.BallIcons());
        Assert.Equal(0, SaveLoadScript.ExtraBallCard);
    }

    [Fact]
    public void AnUnknownBallOrAreaFallsBackToTheFirstSelectableItem()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        game.Run("tap Shop");
        game.Run("tap BallsTab");
        // The unknown ball name logs an error and falls back to DefaultBall, which shows as
        // selected with its button disabled.
        string log = Launch.Printed(() => UIScript.ScriptObject.ShopUI.SelectBall("NoSuchBall"));
        Assert.Contains("ERROR: NoSuchBall NOT FOUND!", log);
        Assert.Contains("Button DefaultBall (disabled)", game.Show());
        Assert.Contains("Image DefaultBallSelected", game.Show());

        game.Run("tap AreasTab");
        // The area fallback loads a background, so the 1.1-second wait lets loading finish before
        // the loading text is checked as gone.
        log = Launch.Printed(() => { UIScript.ScriptObject.ShopUI.SelectBackground("NoSuchArea"); game.Run("wait 1.1"); });
        Assert.Contains("ERROR: NoSuchArea NOT FOUND!", log);
        string screen = game.Show();
        Assert.Contains("Sprite DefaultBackground(Clone)", screen);
        Assert.Contains("Image DefaultBackgroundSelected", screen);
        Assert.DoesNotContain("LoadingText", screen);
        Assert.Equal("DefaultBackground", SaveLoadScript.UnlockedBackgrounds[0]);
    }

    [Fact]
    public void UnlockingAtFiveTenOrFifteenBallsOrThreeOrSixAreasReportsItsAchievement()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        (SaveLoadScript.Level, SaveLoadScript.StarCount) = (3, 500);
        // The extra names put both lists just short of a threshold. The two ball buys cross the
        // 10-ball mark but not the 5-ball one, and the area buy crosses the 3-area mark. The final
        // count of 11 includes the two default entries a fresh save holds.
        SaveLoadScript.UnlockedBalls.AddRange(new[] { "Old1", "Old2", "Old3", "Old4", "Old5", "Old6", "Old7" });
        SaveLoadScript.UnlockedBackgrounds.Add("OldArea");
        game.Run("tap Shop");
        game.Run("tap BallsTab");
        game.Run("tap FireBallCost");
        game.Run("tap ItemObtainedOK");
        game.Run("tap GoldBallCost");
        game.Run("tap ItemObtainedOK");
        game.Run("tap AreasTab");
        game.Run("tap ForestCost");
        string achievements = Launch.Printed(UnityEngine.Social.ShowAchievementsUI);
        Assert.Contains("UNLOCK_10_BALLS", achievements);
        Assert.DoesNotContain("UNLOCK_5_BALLS", achievements);
        Assert.Contains("UNLOCK_3_AREAS", achievements);
        Assert.Equal(11, SaveLoadScript.UnlockedBalls.Count);
    }
}
