/*
 * Xunit tests that build the car screen or the field through Scenes, step frames, and compare the
 * line from Show and the saved PlayerPrefs with expected values. Open clears the prefs in memory,
 * seeds the given key=value pairs, builds a fresh screen and plays half a second, so Start has run
 * before anything is clicked. Click then presses buttons by key, with half a second of frames
 * after each press. Prefs, engine objects, buttons and time are all static, so each test relies on
 * the scene builders and Open to reset them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests run one at a time over the stand-in's static state.
public class JobTests {
	/// <summary>
	/// Replaced by each Open, and Click reports on it.
	/// </summary>
	static CarSelection screen;

	static string Open (params string[] saved) {
		PlayerPrefs.DeleteAll ();
		// "Coin=12000" becomes key Coin with value "12000", and each SetString rewrites
		// PlayerPrefs.txt.
		foreach (var pair in saved) PlayerPrefs.SetString (pair.Split ('=')[0], pair.Split ('=')[1]);
		screen = Scenes.CarScreen ();
		return Click ();
	}

	// Clicks each in turn and tells what the screen shows.
	static string Click (params string[] buttons) {
		Scenes.Play (0.5f);
		foreach (var button in buttons) {
			Scenes.buttons[button].Click ();
			Scenes.Play (0.5f);
		}
		return Scenes.Show (screen);
	}

	/// <summary>
	/// A key that was never saved reads as 0.
	/// </summary>
	static (int, int) Flags () => (PlayerPrefs.GetInt ("Harvester"), PlayerPrefs.GetInt ("tractor"));

	[Fact]
	public void OpeningShowsSavedProgress () {
		Assert.StartsWith ("coins 12000 | car 1 | price hidden | lock off/off | buy off/off | insufficient off | arrows off/on",
			Open ("Coin=12000", "VolumeLevel=0.5", "SFXVolumeLevel=0.25", "PlayerCar=3"));
		Assert.Equal (1, PlayerPrefs.GetInt ("car1"));
		Assert.Equal ((0.5f, 0.25f), (MasterAudio.PlaylistMasterVolume, MasterAudio.MasterVolumeLevel));
	}

	[Fact]
	public void BrowsingStaysWithinTheFourCars () {
		Open ("car4=1");
		Assert.Contains ("car 1 |", Click ("left"));
		Assert.Contains ("car 2 | price 5000 | lock on/on | buy on/on | insufficient off | arrows on/on", Click ("right"));
		Assert.Equal ("car2", PlayerPrefs.GetString ("Carname"));
		Assert.InRange (screen._Camera.transform.position.x, 0.71f, 23.5f);
		Click ("right", "right", "right");
		// Called directly, this skips Click's check on interactable, so the test expects car 4 to
		// hold even when the right arrow is disabled.
		screen.right_bttn ();
		Assert.Contains ("car 4 | price hidden | lock off/off | buy off/off | insufficient off | arrows on/off", Click ());
	}

	[Fact]
	public void BuyingTakesAnEqualBalanceAndRefusesAShortOne () {
		Open ("Coin=5000");
		// A balance of 5000 equals car 2's price, so the purchase is expected to leave 0.
		Assert.StartsWith ("coins 0 | car 2 | price hidden | lock off/off | buy off/off", Click ("right", "buy"));
		Assert.Equal ((0, 1), (PlayerPrefs.GetInt ("Coin"), PlayerPrefs.GetInt ("car2")));
		// 9999 is one short of car 3's price of 10000.
		Open ("Coin=9999");
		Assert.StartsWith ("coins 9999 | car 3 | price 10000 | lock on/on | buy on/on | insufficient on", Click ("right", "right", "buy"));
		Assert.Equal (9999, PlayerPrefs.GetInt ("Coin"));
		Assert.Contains ("insufficient off", Click ("left"));
	}

	[Fact]
	public void DrivingSetsTheOwnedCarsFlags () {
		Open ("car2=1", "car3=1", "car4=1");
		// Each round drives and then steps right, so cars 1 to 4 are expected to give these flag
		// pairs in turn.
		foreach (var flags in new[] { (0, 0), (0, 2), (1, 0), (1, 2) }) {
			Click ("drive");
			Assert.Equal ((flags, "LevelSelection"), (Flags (), Application.loadedLevelName));
			Click ("right");
		}
		// Here car 2 is not owned, and the seeded flags are expected to stay as they are.
		Open ("Harvester=1", "tractor=2");
		Click ("right", "drive");
		Assert.Equal (((1, 2), "LevelSelection"), (Flags (), Application.loadedLevelName));
	}

	[Fact]
	public void BackAndEscapeLoadTheMainMenu () {
		Open ();
		Click ("back");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Open ();
		Scenes.Play (0.5f, KeyCode.Escape);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ShadowsFollowTheirPlayerAfterADelay () {
		var game = Scenes.Field ();
		game.Players[1].transform.eulerAngles = new Vector3 (0, 45, 0);
		// After this twentieth of a second, shadow_1 is still expected at its starting x of 0.
		Scenes.Play (0.05f);
		Assert.Equal (0f, Scenes.Find ("shadow_1").position.x);
		Scenes.Play (0.1f);
		foreach (var (shadow, player) in new[] { ("shadow_1", 0), ("stepni", 0), ("shadow_2", 1) }) {
			Transform from = game.Players[player].transform, to = Scenes.Find (shadow);
			// Each shadow is expected at its player's x and z, with y 0 and the same yaw; both
			// shadow_1 and stepni follow Player1.
			Assert.Equal ((from.position.x, 0f, from.position.z, from.eulerAngles.y), (to.position.x, to.position.y, to.position.z, to.eulerAngles.y));
		}
	}

	[Fact]
	public void CoinsAreLaidOutOneAtATime () {
		Scenes.Field ();
		// Four frames of 0.03 s are expected to give only 3 line coins, so coins appear one at a
		// time.
		for (int frame = 0; frame < 4; frame++) Engine.Step (0.03f);
		Assert.Equal (3, Scenes.Coins ("line").Count);
		Scenes.Play (3);
		Assert.Equal (Enumerable.Range (1, 10).Select (i => (3f * i, 1f, 50f)), Scenes.Coins ("line").Select (c => (c.position.x, c.position.y, c.position.z)));
		// Eight coins 45° apart on radius 8 around (120, 50), starting at +x, so the second coin
		// is at 120 + 8·cos45 = 125.66 and 50 + 5.66 = 55.66.
		Assert.Equal ("(128.00, 1.00, 50.00) (125.66, 1.00, 55.66) (120.00, 1.00, 58.00) (114.34, 1.00, 55.66) (112.00, 1.00, 50.00)"
			+ " (114.34, 1.00, 44.34) (120.00, 1.00, 42.00) (125.66, 1.00, 44.34)", string.Join (" ", Scenes.Coins ("around").Select (c => c.position)));
		// Every circle coin is expected 20 from (60, 50) across x and z, with y 1.
		Assert.All (Scenes.Coins ("circle"), c => Assert.Equal ((20.0, 1f), (Math.Round (Math.Sqrt (Math.Pow (c.position.x - 60, 2) + Math.Pow (c.position.z - 50, 2)), 3), c.position.y)));
	}
}
