using Xunit;

public class SmokeTests
{
	[Fact]
	public void RaceStarts ()
	{
		Host host = Play.OfflineRace();
		Assert.Equal("SkyScraperLevel", host.current.LevelName);
		Assert.True(Play.Get<KartController>("Player").hasStarted);
	}
}
