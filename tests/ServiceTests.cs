/*
 * Tests the in-app store, rewarded ads and game-service reports through the same Launch restarts
 * and Host commands as the other tests. Store reads Purchaser's private static store controller by
 * reflection. A tap on a buy button is declined as unpaid, so PaidPurchase plays the part of a
 * completed payment by calling ProcessPurchase on the scene's Purchaser directly. GameOver plays
 * to the game-over screen, where the ad button is offered. The services' printed output is
 * captured with Launch.Printed and searched for the expected text.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// The four consumable product ids the store must hold.
    /// </summary>
    static readonly string[] Products = { Purchaser.kProductIDConsumable_valuebundle, Purchaser.kProductIDConsumable_extraballpack,
        Purchaser.kProductIDConsumable_2pointcardpack, Purchaser.kProductIDConsumable_3pointcardpack };

    static IStoreController Store() =>
        (IStoreController)typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    /// <summary>Test code alone plays a paid store: it hands the purchase to the game itself.</summary>
    static void PaidPurchase(Product product) =>
        Engine.Objects().Select(g => g.GetComponent<Purchaser>()).First(p => p != null).ProcessPurchase(new PurchaseEventArgs(product));

    [Fact]
    public void TheStoreHoldsTheFourProductsAndABuyIsDeclinedAsUnpaid()
    {
        Host game = Launch.Game();
        // Each product id is registered before any UI is touched.
        Assert.All(Products, id => Assert.NotNull(Store().products.WithID(id)));
        game.Run("tap AcceptTerms");
        game.Run("tap Shop");

        // Both taps reach the store and fail, each printing OnPurchaseFailed once, and grant
        // nothing: no cards, no bundle prompt and no item message.
        string log = Launch.Printed(() => { game.Run("tap BuyValueBundle"); game.Run("tap BuyExtraBallPack"); });
        Assert.Equal(2, log.Split("OnPurchaseFailed").Length - 1);
        string screen = game.Show();
        Assert.Contains("Text ShopExtraBallCards: 0", screen);
        Assert.DoesNotContain("ValueBundleText", screen);
        Assert.DoesNotContain("ItemMessage", screen);
    }

    [Fact]
    public void APaidPackGrantsTwentyCardsTheBundleFiftyOfEachAndAnUnknownProductNothing()
    {
        Host game = Launch.Game();
        game.Run("tap AcceptTerms");
        game.Run("tap Shop");
        // A two-point pack adds 20 to that count only and opens the item prompt with the card
        // image.
        PaidPurchase(Store().products.WithID(Purchaser.kProductIDConsumable_2pointcardpack));
        Assert.Equal((0, 20, 0), (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard));
        string screen = game.Show();
        Assert.Contains("Text ShopTwoPtsCards: 20", screen);
        Assert.Contains("Image ItemImage: TwoPointCard", screen);
        Assert.Contains("Text ItemMessage: CARD +20", screen);
        game.Run("tap ItemObtainedOK");

        // The bundle adds 50 of each: (0, 20, 0) becomes (50, 70, 50), and it has its own prompt.
        PaidPurchase(Store().products.WithID(Purchaser.kProductIDConsumable_valuebundle));
        Assert.Equal((50, 70, 50), (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard));
        Assert.Contains("Text ValueBundleText", game.Show());
        game.Run("tap ValueBundleOK");

        // A product id the game does not know changes no count and opens no prompt; restarting on
        // the same folder then shows that the bundle's result was saved.
        PaidPurchase(new Product(new ProductDefinition("unknown.product", ProductType.Consumable)));
        Assert.Equal((50, 70, 50), (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard));
        Assert.DoesNotContain("ItemMessage", game.Show());
        Launch.Game(Launch.Folder);
        Assert.Equal((50, 70, 50), (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard));
    }

    /// <summary>
    /// Reaches game over with one miss and no spare balls left.
    /// </summary>
    static Host GameOver()
    {
        Host game = Launch.Playing();
        SaveLoadScript.BallCount = 0;
        game.Miss();
        return game;
    }

    [Fact]
    public void ARewardedAdGivesCardsOrStarsAndShowsItsPrompt()
    {
        Host game = GameOver();
        // The reward varies, so the check accepts 3 or 5 cards or 10 or 15 stars, and the item
        // message must match whichever was given; the ad button is gone afterwards.
        string printed = Launch.Printed(() => game.Run("tap AdButton"));
        Assert.Contains("Ad rewardedVideo played", printed);
        string screen = game.Show();
        Assert.DoesNotContain("Button AdButton", screen);
        int cards = SaveLoadScript.ExtraBallCard + SaveLoadScript.TwoPtsCard + SaveLoadScript.ThreePtsCard;
        Assert.True(cards is 3 or 5 || SaveLoadScript.StarCount is 10 or 15, $"{cards} cards, {SaveLoadScript.StarCount} stars");
        Assert.Contains("Text ItemMessage: " + (cards > 0 ? "CARD +" + cards : "+" + SaveLoadScript.StarCount), screen);
    }

    [Fact]
    public void TheAdRewardFallsBackToWhatIsStillBelowItsCapAndNoAdIsOfferedWhenAllAreFull()
    {
        Host game = GameOver();
        (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard) = (97, 95, 97);
        game.Run("tap AdButton");
        Assert.Equal((97, 95, 97), (SaveLoadScript.ExtraBallCard, SaveLoadScript.TwoPtsCard, SaveLoadScript.ThreePtsCard));
        Assert.True(SaveLoadScript.StarCount is 10 or 15);
        Assert.Contains("Image StarImage: Star", game.Show());

        // At 990 stars, a 10- or 15-star reward would pass 999; with the cards also high, the next
        // game over offers no ad button.
        SaveLoadScript.StarCount = 990;
        game.Run("tap ItemObtainedOK");
        game.Run("tap Play");
        game.Run("tap NoCard");
        SaveLoadScript.BallCount = 0;
        game.Miss();
        Assert.Contains("GAME OVER", game.Show());
        Assert.DoesNotContain("AdButton", game.Show());
    }

    [Fact]
    public void ScoresAreReportedOnlyWhenSignedInFromOneTo999WithTheThresholdsTheyReach()
    {
        Host game = Launch.Game();
        // Sent before sign-in, 60 never appears in the leaderboard output.
        GameServicesScript.ScriptObject.ProcessScoreForGameServices(60);
        game.Run("tap AcceptTerms");
        Assert.Contains("Leaderboards: none reported", Launch.Printed(() => game.Run("tap Leaderboard")));

        // Tapping Leaderboard signed the player in, so 25 is reported as the leaderboard score;
        // 1000, outside 1 to 999, is not.
        GameServicesScript.ScriptObject.ProcessScoreForGameServices(25);
        GameServicesScript.ScriptObject.ProcessScoreForGameServices(1000);
        Assert.Contains("YOUR_LEADERBOARD_ID: 25", Launch.Printed(() => game.Run("tap Leaderboard")));
        string achievements = Launch.Printed(() => game.Run("tap Achievements"));
        foreach (int points in new[] { 5, 10, 20, 30, 40, 50 })
            Assert.Contains($"YOUR_ACHIEVEMENT_ID_SCORE_{points}: 100%", achievements);

        // A restart clears what was reported; 25 alone reaches the 20 threshold but not the 30
        // one.
        game = Launch.Game();
        game.Run("tap AcceptTerms");
        GameServicesScript.ScriptObject.ProcessScoreForGameServices(25);
        achievements = Launch.Printed(() => game.Run("tap Achievements"));
        Assert.Contains("YOUR_ACHIEVEMENT_ID_SCORE_20: 100%", achievements);
        Assert.DoesNotContain("SCORE_30", achievements);
    }

    [Fact]
    public void TheGameServicesButtonsSignInAndShowTheReports()
    {
        Host game = Launch.Game();
        // A new game starts signed out; calling ShowLeaderboard while signed out signs in and
        // prints the empty report.
        Assert.False(Social.localUser.authenticated);
        // The terms prompt covers the Leaderboard button: its not-signed-in branch is called directly.
        Assert.Contains("Leaderboards: none reported", Launch.Printed(() => GameServicesScript.ScriptObject.ShowLeaderboard()));
        Assert.True(Social.localUser.authenticated);

        game.Run("tap AcceptTerms");
        // One card is set before Play so UseCard has one to spend; its achievement then shows as
        // complete.
        SaveLoadScript.ExtraBallCard = 1;
        game.Run("tap Play");
        game.Run("tap UseCard");
        SaveLoadScript.BallCount = 0;
        game.Run("tap TutorialOK");
        game.Miss();
        Assert.Contains("YOUR_ACHIEVEMENT_ID_EXTRA_BALL_CARD: 100%", Launch.Printed(() => game.Run("tap Achievements")));
    }
}
