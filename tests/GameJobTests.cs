using Xunit;

public class GameJobTests
{
    [Fact]
    public void StartARound()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        Assert.True(GameController.IsGameRunning);
        Assert.Equal(1, SaveController.GamesPlayed);
        Assert.Contains("[Firebase] level_start", Harness.Printed);
    }
}
