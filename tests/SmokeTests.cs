using Xunit;

public class SmokeTests
{
    [Fact]
    public void GameStarts()
    {
        Play.Game();
        Assert.Equal("1", Play.Text("HP"));
    }
}
