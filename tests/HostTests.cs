/*
 * Drives whole sessions through a Host from Launch. Launch.Game() opens at the terms prompt, and
 * Launch.Playing opens a session already in a game. Run takes text commands (tap, swipe, hit,
 * wait) and returns "" on success or a complaint as text, and Show returns the screen as lines to
 * search. Launch.Printed captures what a call writes to the console, which is how the Social
 * stub's printed lists are read. The tests cover a whole first game, the spare balls of a second
 * game, a tap under an open prompt, and bad commands.
 */
using System.Linq;
using Xunit;

public class HostTests
{
    [Fact]
    public void ANewPlayerPlaysAWholeGameAndSeesTheScoresTable()
    {
        Host game = Launch.Game();
        Assert.Contains("Button AcceptTerms", game.Show());
        game.Run("tap AcceptTerms");
        game.Run("tap Play");
        game.Run("tap NoCard");
        game.Run("tap TutorialOK");
        game.Basket();
        Assert.Contains("Text Score: 1", game.Show());
        // One ball is in play besides the four spare icons, so four misses leave the game running
        // and the fifth ends it.
        for (int miss = 0; miss < 4; miss++) game.Miss();
        Assert.DoesNotContain("GAME OVER", game.Show());
        string reports = Launch.Printed(() => game.Miss());

        string screen = game.Show();
        Assert.Contains("Text GameOverTitle: GAME OVER", screen);
        Assert.Contains("Text FinalScore: 1", screen);
        Assert.Contains("Button AdButton", screen);
        Assert.Contains("Sound GameOverMenu: GameOverMusic", screen);
        Assert.Contains("Button Play", screen);
        Assert.DoesNotContain("Sprite Basket", screen);
        // The Social stub lists each board's best score reported while signed in, so this shows
        // the final score of 1 was reported at game over after the terms tap signed the player in.
        Assert.Contains("YOUR_LEADERBOARD_ID: 1", Launch.Printed(() => game.Run("tap Leaderboard")));

        game.Run("tap Scores");
        screen = game.Show();
        var today = System.DateTime.Today;
        Assert.Contains("Text Score1Points: 1", screen);
        // The date is month/day/year without leading zeros, taken from today so it matches the day
        // the game was played.
        Assert.Contains($"Text Score1Date: {today.Month}/{today.Day}/{today.Year}", screen);
        Assert.Contains("Image Score1Arrow: Arrow", screen);
        // Only one game was played, so the table has a single row.
        Assert.DoesNotContain("Score2Points", screen);
    }

    [Fact]
    public void ASecondGameStartsWithAllItsSpareBalls()
    {
        Host game = Launch.Playing();
        for (int miss = 0; miss < 5; miss++) game.Miss();
        Assert.Contains("GAME OVER", game.Show());

        game.Run("tap Play");
        game.Run("tap NoCard");
        // The second game shows all four spare icons again, not the zero the first game ended
        // with.
        Assert.Equal(4, game.BallIcons());
        for (int miss = 0; miss < 4; miss++) game.Miss();
        Assert.DoesNotContain("GAME OVER", game.Show());
        // Four misses use up every spare icon but leave the ball in play, so the game goes on.
        Assert.Equal(0, game.BallIcons());
    }

    [Fact]
    public void AButtonUnderAnOpenPromptCantBeTapped()
    {
        Host game = Launch.Game();
        // Play lies under the Prompts panel that holds the terms, so the tap is refused with this
        // text and no game starts.
        Assert.Equal("Play is covered by Prompts\n", game.Run("tap Play"));
        string screen = game.Show();
        Assert.Contains("Button AcceptTerms", screen);
        Assert.DoesNotContain("Text Score", screen);

        game.Run("tap AcceptTerms");
        // An empty reply means the command was carried out.
        Assert.Equal("", game.Run("tap Play"));
        Assert.Contains("Button UseCard", game.Show());
    }

    [Fact]
    public void AWrongCommandOrNameSaysSoAndTheLoopGoesOn()
    {
        Host game = Launch.Game();
        // Each bad command only returns a message, so the closing Show still finds the terms
        // screen.
        Assert.StartsWith("Unknown command", game.Run("jump"));
        Assert.StartsWith("No button named Nope", game.Run("tap Nope"));
        Assert.Contains("is not on the screen", game.Run("tap UseCard"));
        Assert.StartsWith("No ball in flight", game.Run("hit Floor"));
        Assert.Contains("Button AcceptTerms", game.Show());
    }
}
