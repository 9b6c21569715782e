/*
 * Checks that the level design key cycles between Practice and Play, and that an unknown key
 * selects Play.
 */
using Xunit;

public class GameDataMgrTests
{
	[Fact]
	public void LevelDesignsCycleAndAnUnknownKeySelectsPlay()
	{
		GameDataMgr data = GameDataMgr.Instance;
		data.SetLevelDesignOrDefault("Practice");
		data.NextLevelDesign();
		Assert.Equal("Play", data.SelectedLevelDesignLoaderKey());
		data.NextLevelDesign();
		Assert.Equal("Practice", data.SelectedLevelDesignLoaderKey());
		data.SetLevelDesignOrDefault("NoSuchDesign");
		Assert.Equal("Play", data.SelectedLevelDesignLoaderKey());
	}
}
