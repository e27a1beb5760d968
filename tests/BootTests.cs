using Xunit;

public class BootTests {
    [Fact]
    public void FirstStartShowsTheMainMenuWithNoCoins() {
        Play.Start();
        string screen = Play.Do("run 5", "show");
        Assert.Contains("MainMenu", screen);
        Assert.Contains("Coins: 0", screen);
    }
}
