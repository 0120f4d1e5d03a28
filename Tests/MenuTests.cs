using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Theory]
	[InlineData(768, 1024, "Retina")]
	[InlineData(640, 960, "SD")]
	[InlineData(720, 1280, "HD")]
	public void StartPicksTheScreenFamilyAndLoadsItsMenu(int width, int height, string family) {
		Start(width, height);
		session.Wait(0.1f);
		Assert.Equal(family, Get<Loader>().name);
		Assert.NotNull(Find("Splash"));
		Assert.Equal(1, Count("Loader"));
	}
}
