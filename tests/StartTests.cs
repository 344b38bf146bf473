/*
 * Plays a first start: the splash stays past three seconds, then the menu shows 200 coins and the
 * daily gift.
 */
using UnityEngine;
using Xunit;

public class StartTests : Player {
	[Fact]
	public void TheSplashLeadsToTheMenuWithTheBalanceAndTheGiftAndANewStartKeepsTheCoins () {
		Load ();
		Engine.Frame (0.1f);
		Assert.True (Shown ("Splash"));
		Assert.False (Shown ("MainMenu"));
		Engine.Run (3);
		Assert.True (Shown ("Splash"));
		Engine.Run (1.5f);
		Assert.False (Shown ("Splash"));
		Assert.True (Shown ("MainMenu"));
		Assert.Equal ("200", Text ("CoinsBar/Coins"));
		Assert.True (Shown ("DailyGift"));

		Tap ("Gift");
		// Start reloads on the same data folder, so 400 coins shows the gift was kept.
		Start ();
		Assert.Equal ("400", Text ("CoinsBar/Coins"));
		Assert.False (Shown ("DailyGift"));
	}
}
