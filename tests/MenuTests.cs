using UnityEngine;
using Xunit;

public class MenuTests {

	[Fact]
	public void SplashLoadsTheMenuOnceItsDurationHasPassed() {
		Play.Fresh();
		Play.Run("wait 1.9");
		Assert.Equal("Splash", Application.loadedLevelName);
		Play.Run("wait 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
