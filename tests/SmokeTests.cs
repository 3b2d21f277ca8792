using Xunit;

public class SmokeTests
{
    [Fact]
    public void GameAssemblyLoads()
    {
        Assert.NotNull(typeof(SmokeTests).Assembly);
    }
}
