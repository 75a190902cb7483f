/*
 * Checks the game's jobs by driving a Host from Launch and reading both its screen text and the
 * game's static state. Saved values such as stars, cards and level are set straight on
 * SaveLoadScript's static fields, after AcceptTerms and before the tap that opens the screen
 * reading them; Launch.Playing can take a callback that sets them before play.
 * Launch.Game(Launch.Folder) relaunches over the same save folder, which is how tests check what
 * was kept. Launch.Offer is called with the pickup a test later looks for, or with none.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, through the host as a player drives it.</summary>
public class JobTests
{
    /// <summary>
    /// Returns the first screen line starting with start, or null when none does; comparing two
    /// such lines shows whether an object moved.
    /// </summary>
    static string Line(string screen, string start) => screen.Split('\n').FirstOrDefault(l => l.StartsWith(start));

    [Fact]
    public void TheTermsShowOnTheFirstLaunchOnlyAndAcceptingThemSignsIn()
    {
        Host game = Launch.Game();
        Assert.Contains("Button AcceptTerms", game.Show());
        game.Run("tap AcceptTerms");
        Assert.DoesNotContain("AcceptTerms", game.Show());
        // The Social stub signs in only once PlayGamesPlatform.Activate has run, so this shows
        // Authenticate ran with the platform active.
        Assert.True(Social.localUser.authenticated);

        // After this relaunch the terms stay hidden, so acceptance was saved; the stub's signed-in
        // flag is static and never cleared, so the next assert would hold from the first launch as
        // well.
        game = Launch.Game(Launch.Folder);
        Assert.DoesNotContain("AcceptTerms", game.Show());
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void PlayOffersTheExtraBallCardAndStartsTheGame()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        // Set after AcceptTerms and before Play so the card prompt reads it.
        SaveLoadScript.ExtraBallCard = 1;
        game.Run("tap Play");
        Assert.Contains("Text ExtraBallCount: x 1", game.Show());
        // Using the card spends it and adds a spare ball: five icons here, against four when
        // NoCard is tapped.
        game.Run("tap UseCard");

        string screen = game.Show();
        Assert.Equal(0, SaveLoadScript.ExtraBallCard);
        Assert.Equal(5, game.BallIcons());
        Assert.Contains("Text Score: 0", screen);
        Assert.Contains("Text StarCount: 0", screen);
        Assert.Contains("Text Level: 1", screen);
        Assert.Contains("Sprite DefaultBall(Clone) at (0.00, -3.00)", screen);
        Assert.Contains("Sprite Basket at", screen);
        Assert.Contains("Sound GameplayUI: CityMusic", screen);
        Assert.DoesNotContain("Button Play", screen);
    }

    [Fact]
    public void TheTutorialBlocksSwipesAtTheFirstGameIsSavedAsSeenAndHelpShowsItAgain()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        game.Run("tap Play");
        game.Run("tap NoCard");
        Assert.Contains("Text TutorialText", game.Show());
        // While the tutorial shows, a shot leaves no ball in flight, so hit Floor is refused.
        game.Shoot();
        Assert.StartsWith("No ball in flight", game.Run("hit Floor"));
        game.Run("tap TutorialOK");
        game.Run("tap Help");
        Assert.Contains("Text TutorialText", game.Show());
        game.Run("tap TutorialOK");
        game.Shoot();
        Assert.Equal("", game.Run("hit Floor"));

        // Play works at once without AcceptTerms, and no tutorial appears, so both were saved as
        // seen.
        game = Launch.Game(Launch.Folder);
        game.Run("tap Play");
        game.Run("tap NoCard");
        Assert.DoesNotContain("TutorialText", game.Show());
    }

    [Fact]
    public void ASwipeLaunchesTheBallAlongItAndAShortOneIsIgnored()
    {
        Host game = Launch.Playing();
        // A drag of 20 by 80 pixels is too short to launch.
        game.Run("swipe 540 300 560 380");
        Assert.StartsWith("No ball in flight", game.Run("hit Floor"));
        // A 300 by 300 drag launches at 45 degrees; 14.14 on each axis is a speed of 20, since 20
        // × cos 45° ≈ 14.14.
        game.Run("swipe 540 300 840 600");
        Vector2 velocity = ObjManagerScript.ScriptObject.GetActiveBall().GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(14.14f, velocity.x, 0.01f);
        Assert.Equal(14.14f, velocity.y, 0.01f);
        Assert.Contains("Button Cards (disabled)", game.Show());
    }

    [Fact]
    public void ABasketScoresShowsItsFXReturnsTheBallMovesTheBasketAndOffersPickupsOnVisibleMarkers()
    {
        Host game = Launch.Playing();
        Launch.Offer("Star");
        // The basket's line before the shot, compared after the wait to show it moved.
        string basketBefore = Line(game.Show(), "Sprite Basket");
        game.Shoot();
        game.Run("hit Bucket");
        Assert.Contains("Text Score: 1", game.Show());
        Assert.Contains("Sprite ScoreFX(Clone)", game.Show());
        // Waiting 2.2 seconds passes the two-second return of the ball.
        game.Run("wait 2.2");

        string screen = game.Show();
        Assert.NotEqual(basketBefore, Line(screen, "Sprite Basket"));
        // A basket keeps all four spare icons.
        Assert.Equal(4, game.BallIcons());
        Assert.Contains("Sprite Star at (", screen);
        // The star is not at x 3.50, the marker the test's name treats as not visible.
        Assert.DoesNotContain("Sprite Star at (3.50", screen);
        game.Shoot();
        Assert.Equal("", game.Run("hit Star"));
    }

    [Fact]
    public void AMissReturnsTheBallAfterTwoSecondsAndUsesASpareBall()
    {
        Host game = Launch.Playing();
        game.Shoot();
        game.Run("hit Floor");
        // At 1.9 seconds no spare is used yet; by 2.1 seconds one spare icon is gone.
        game.Run("wait 1.9");
        Assert.Equal(4, game.BallIcons());
        game.Run("wait 0.2");
        Assert.Equal(3, game.BallIcons());
        game.Shoot();
        Assert.Equal("", game.Run("hit Floor"));
    }

    [Fact]
    public void ExperienceLevelsUpAndAStarIsCountedAndSaved()
    {
        Host game = Launch.Playing();
        Launch.Offer("Experience");
        game.Basket();
        game.Shoot();
        game.Run("hit Experience");
        Assert.Contains("Sprite ItemFX(Clone)", game.Show());
        Assert.DoesNotContain("Sprite Experience", game.Show());
        // After 0.4 seconds the one pickup has raised the level from 1 to 2.
        game.Run("wait 0.4");
        Assert.Contains("Text Level: 2", game.Show());
        Assert.Contains("Image LevelUp: LevelUp", game.Show());

        Launch.Offer("Star");
        // No new shot: the ball that took the pickup is still in flight and now scores.
        game.Run("hit Bucket");
        game.Run("wait 2.2");
        game.Shoot();
        game.Run("hit Star");
        Assert.Contains("Text StarCount: 1", game.Show());
        // The relaunch reads the save: one star, level 2, and experience back at 0 after the
        // level-up.
        Launch.Game(Launch.Folder);
        Assert.Equal((1, 2, 0), (SaveLoadScript.StarCount, SaveLoadScript.Level, SaveLoadScript.Experience));
    }

    [Fact]
    public void AfterBasketsTheBasketMayMoveUpDownOrLeftRightWithinItsBounds()
    {
        Host game = Launch.Playing();
        Launch.Offer("none");
        // With the chance at 100 the test expects the basket to move.
        ObjManagerScript.ScriptObject.BasketMoveChance = 100;
        game.Basket();
        game.Basket();
        Transform basket = ObjManagerScript.ScriptObject.Basket.transform;
        PositionScript bounds = basket.GetComponent<PositionScript>();
        Vector3 start = basket.position;
        bool moved = false;
        // 600 frames of 0.0167 seconds, about ten seconds of play; each frame the basket stays
        // inside PositionScript's height range and ±PositionX, and moves along one axis only,
        // since x or y keeps its start value.
        for (int frame = 0; frame < 600; frame++)
        {
            game.Run("wait 0.0167");
            moved |= basket.position.x != start.x || basket.position.y != start.y;
            Assert.InRange(basket.position.y, bounds.HeightMin, bounds.HeightMax);
            Assert.InRange(basket.position.x, -bounds.PositionX, bounds.PositionX);
            Assert.True(basket.position.x == start.x || basket.position.y == start.y);
        }
        Assert.True(moved);
    }

    [Fact]
    public void APointCardMakesTheBallWorthItsPointsAndIsSpent()
    {
        // The callback gives one two-point card before play begins.
        Host game = Launch.Playing(_ => SaveLoadScript.TwoPtsCard = 1);
        game.Run("tap Cards");
        string screen = game.Show();
        Assert.Contains("Text TwoPointCardCount: X1", screen);
        Assert.Contains("Text ThreePointCardCount: X0", screen);
        // With no three-point cards their button is off.
        Assert.Contains("Button ThreePointCard (disabled)", screen);
        game.Run("tap TwoPointCard");
        screen = game.Show();
        Assert.Equal(0, SaveLoadScript.TwoPtsCard);
        // The chosen card shows on the Cards button, which then turns off so no second card can be
        // chosen.
        Assert.Contains("Image Cards: TwoPointCard", screen);
        Assert.Contains("Button Cards (disabled)", screen);
        Assert.Contains("Sprite ExtraPointFX", screen);
        game.Shoot();
        game.Run("hit Bucket");
        // One basket scores 2 with the card in play, instead of 1.
        Assert.Contains("Text Score: 2", game.Show());
        // The Social stub prints each achievement's reported progress, so using the card reported
        // this one as complete.
        Assert.Contains("YOUR_ACHIEVEMENT_ID_2_POINTS_CARD: 100%", Launch.Printed(Social.ShowAchievementsUI));
    }

    [Fact]
    public void TheShopShowsItsTabsAndCountsAndCopiesTheStarsBackToTheHud()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        SaveLoadScript.StarCount = 25;
        game.Run("tap Shop");
        string screen = game.Show();
        Assert.Contains("Text ShopStarCount: 25", screen);
        // The open tab's own button is disabled.
        Assert.Contains("Button ItemsTab (disabled)", screen);
        Assert.Contains("Button BuyExtraBallCard", screen);
        Assert.DoesNotContain("FireBallImage", screen);
        game.Run("tap BallsTab");
        Assert.Contains("Image FireBallImage", game.Show());
        Assert.DoesNotContain("BuyExtraBallCard", game.Show());
        game.Run("tap AreasTab");
        Assert.Contains("Image ForestImage", game.Show());
        Assert.DoesNotContain("FireBallImage", game.Show());

        game.Run("tap ItemsTab");
        // Buying opens the item prompt, closed next so that later taps are not covered.
        game.Run("tap BuyExtraBallCard");
        game.Run("tap ItemObtainedOK");
        Assert.Contains("Text ShopExtraBallCards: 1", game.Show());
        game.Run("tap CloseShop");
        Assert.DoesNotContain("ShopStarCount", game.Show());
        game.Run("tap Play");
        game.Run("tap NoCard");
        // The HUD copies the stars the shop left: 25 minus 10 for the extra-ball card gives 15.
        Assert.Contains("Text StarCount: 15", game.Show());
    }

    [Fact]
    public void CardsAreBoughtWithEnoughStarsElseThePromptSaysSoAndABuyPast99IsHidden()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        SaveLoadScript.StarCount = 15;
        game.Run("tap Shop");
        game.Run("tap BuyTwoPtsCard");
        // The two-point card costs all 15 stars.
        Assert.Equal((1, 0), (SaveLoadScript.TwoPtsCard, SaveLoadScript.StarCount));
        Assert.Contains("Text ItemMessage: CARD +1", game.Show());
        Assert.Contains("Image ItemImage: TwoPointCard", game.Show());
        game.Run("tap ItemObtainedOK");
        // With 0 stars left the three-point card can't be bought, and a prompt says so.
        game.Run("tap BuyThreePtsCard");
        Assert.Equal(0, SaveLoadScript.ThreePtsCard);
        Assert.Contains("Text NotEnoughStarsText", game.Show());
        game.Run("tap NotEnoughStarsOK");

        // At 99 extra-ball cards, closing and reopening the shop redraws the items tab, which then
        // hides that buy button while the others stay.
        SaveLoadScript.ExtraBallCard = 99;
        game.Run("tap CloseShop");
        game.Run("tap Shop");
        Assert.DoesNotContain("BuyExtraBallCard", game.Show());
        Assert.Contains("Button BuyTwoPtsCard", game.Show());
    }

    [Fact]
    public void BallsAreLockedByLevelOrStarsAndAnUnlockedBallIsSelectedForPlay()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        SaveLoadScript.StarCount = 25;
        game.Run("tap Shop");
        game.Run("tap BallsTab");
        string screen = game.Show();
        // The gold ball needs level 3, so at level 1 it can't be chosen.
        Assert.Contains("Text GoldBallLockText: LV 3", screen);
        Assert.Contains("Button GoldBall (disabled)", screen);
        Assert.Contains("Text FireBallCostText: 20", screen);
        Assert.Contains("Button FireBall (disabled)", screen);

        // Tapping the cost buys the fire ball: 25 minus 20 leaves 5 stars, and the cost button
        // goes.
        game.Run("tap FireBallCost");
        screen = game.Show();
        Assert.Equal(5, SaveLoadScript.StarCount);
        Assert.Contains("Text ItemMessage: UNLOCKED", screen);
        Assert.Contains("Image ItemImage: FireBall", screen);
        Assert.DoesNotContain("FireBallCost", screen);
        game.Run("tap ItemObtainedOK");
        // The unlocked ball can then be selected, and the next game uses it for its icons and its
        // ball.
        game.Run("tap FireBall");
        Assert.Contains("Image FireBallSelected", game.Show());
        game.Run("tap CloseShop");
        game.Run("tap Play");
        game.Run("tap NoCard");
        Assert.Contains("Image Ball1: FireBall", game.Show());
        Assert.Contains("Sprite FireBall(Clone)", game.Show());
    }

    [Fact]
    public void AnUnlockedAreaLoadsAfterTheLoadingPromptWithItsMusic()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        (SaveLoadScript.Level, SaveLoadScript.StarCount) = (2, 30);
        game.Run("tap Shop");
        game.Run("tap AreasTab");
        game.Run("tap ForestCost");
        game.Run("tap ItemObtainedOK");
        // Choosing the area shows the loading prompt while the default background stays for about
        // a second.
        game.Run("tap Forest");
        Assert.Contains("Text LoadingText", game.Show());
        Assert.Contains("Sprite DefaultBackground(Clone)", game.Show());
        game.Run("wait 1.1");
        string screen = game.Show();
        Assert.DoesNotContain("LoadingText", screen);
        Assert.DoesNotContain("DefaultBackground(Clone)", screen);
        Assert.Contains("Sprite Forest(Clone)", screen);
        Assert.Contains("Sprite ForestCloud", screen);
        game.Run("tap CloseShop");
        game.Run("tap Play");
        game.Run("tap NoCard");
        // The area also sets the gameplay music.
        Assert.Contains("Sound GameplayUI: ForestMusic", game.Show());

        // A relaunch shows the forest again, so the chosen area was saved.
        Assert.Contains("Sprite Forest(Clone)", Launch.Game(Launch.Folder).Show());
    }

    [Fact]
    public void FXHideThemselvesAtTheirAnimationsEndAndAreReused()
    {
        Host game = Launch.Playing();
        game.Shoot();
        game.Run("hit Bucket");
        Assert.Contains("Sprite ScoreFX(Clone)", game.Show());
        // ScoreFX hides within 0.7 seconds; PuffFX shows by 1.6 and hides by 2.2, so each FX hides
        // itself when its animation ends.
        game.Run("wait 0.7");
        Assert.DoesNotContain("ScoreFX", game.Show());
        game.Run("wait 0.9");
        Assert.Contains("Sprite PuffFX", game.Show());
        game.Run("wait 0.6");
        Assert.DoesNotContain("PuffFX", game.Show());
        game.Basket();
        // After a second basket the pool still holds one ScoreFX, so the first was reused rather
        // than another made.
        Assert.Single(ObjManagerScript.ScriptObject.ScoreFXPool);

        // Experience is added straight to the level UI; one point is enough to level up from level
        // 1.
        UIScript.ScriptObject.GameplayUI.PlayerLevelUI.GainExperience(1);
        game.Run("wait 0.4");
        Assert.Contains("Image LevelUp", game.Show());
        // The LevelUp image hides itself about a second later.
        game.Run("wait 1");
        Assert.DoesNotContain("LevelUp", game.Show());
    }
}
