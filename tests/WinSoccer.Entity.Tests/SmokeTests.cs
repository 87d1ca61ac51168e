using WinSoccer.Entity;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void AsiaHandicapNullMarker() { Assert.True(OneSoccerGame.IsAsiaHandicapValueNull(-10000m)); }
}
