// The start: builds a scene as a scene file would, steps frames and forwards typed clicks and keys.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both builders clear the engine first, but buttons outlives them, so a rebuilt car screen
/// overwrites its entries under the same keys.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Keyed by the lowercased first word of the object name, so "Left_Bttn" is found as "left" and
	/// "Buy" as "buy".
	/// </summary>
	public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button> ();
	public static readonly string[] shadows = { "shadow_1", "shadow_2", "stepni" }, spawners = { "line", "circle", "around" };

	/// <summary>
	/// AddComponent runs Awake before the caller sets any field, so scripts see those fields only
	/// from Start on, which the first Engine.Step runs; the parent is set before the component
	/// exists, and the setter keeps the origin as world position.
	/// </summary>
	static T Add<T> (string name, Transform parent = null) where T : Component, new() {
		var gameObject = new GameObject (name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T> ();
	}

	// Clicked as the first word of its name.
	static Button Wire (string name, Action handler) {
		// The image is attached so that Show can report whether the buy button's image is enabled.
		var button = Add<Button> (name);
		button.image = button.gameObject.AddComponent<Image> ();
		button.onClick = handler;
		// Stores and returns the button in one step, so CarScreen can keep buy and select while
		// the other buttons stay reachable only by key.
		return buttons[name.Split ('_')[0].ToLower ()] = button;
	}

	public static CarSelection CarScreen () {
		// Resetting also clears the loaded level name, which PlayCarScreen's loop and the tests
		// read as the sign that the screen has left.
		Engine.Reset ();
		var screen = Add<CarSelection> ("CarSelection");
		screen._Camera = new GameObject ("Camera");
		screen._Camera.transform.position = new Vector3 (23.6f, 6f, -70f);
		screen.smooth = 5;
		screen.TotalCoin = Add<Text> ("TotalCoin");
		// Cost sits under PricePanel because Show prints "hidden" whenever that panel is inactive.
		screen.Cost = Add<Text> ("Cost", new GameObject ("PricePanel").transform);
		screen.insufficient = Add<Text> ("insufficient");
		screen.lockIcon = new[] { Add<Image> ("Lock1"), Add<Image> ("Lock2") };
		Wire ("Left_Bttn", screen.left_bttn);
		Wire ("Right_Bttn", screen.right_bttn);
		screen.buy = Wire ("Buy", screen.Buy_bttn);
		screen.select = Wire ("Select", screen.Select_bttn);
		Wire ("Drive", screen.Drive_bttn);
		Wire ("Back", screen.Back_bttn);
		return screen;
	}

	public static GamePlay Field () {
		Engine.Reset ();
		var game = Add<GamePlay> ("GamePlay");
		game.Players = new[] { new GameObject ("Player1"), new GameObject ("Player2") };
		game.Players[0].transform.position = new Vector3 (5, 1, 3);
		game.Players[1].transform.position = new Vector3 (10, 1, -4);
		foreach (var name in shadows) Add<FollowShadow> (name);
		var coin = new GameObject ("Coin");
		// Index k pairs these with spawners, so "line" gets circle 1 and 10 coins, "circle" gets 0
		// and 72, and "around" gets 2 and 8.
		int[] circle = { 1, 0, 2 }, count = { 10, 72, 8 };
		for (int k = 0; k < 3; k++) {
			var spawner = Add<coinController> (spawners[k]);
			// Spawners stand at x 0, 60 and 120, all at z 50.
			spawner.transform.position = new Vector3 (60 * k, 0, 50);
			spawner.circle = circle[k];
			spawner.NumOfCoin = count[k];
			spawner.coin = coin;
			spawner.position = new Vector3 (3, 1, 0);
			spawner.redius = 8;
		}
		return game;
	}

	/// <summary>
	/// Throws NullReferenceException when no active object has the name.
	/// </summary>
	public static Transform Find (string name) => GameObject.Find (name).transform;

	/// <summary>
	/// Lists children in creation order; Find runs once per object, and inactive spawners are not
	/// found.
	/// </summary>
	public static List<Transform> Coins (string spawner) =>
		Engine.objects.Select (g => g.transform).Where (t => t.parent == Find (spawner)).ToList ();

	// Steps frames at 60 a second, the key down in the first.
	public static void Play (float seconds, KeyCode key = KeyCode.None) {
		// Half a second gives 30 frames; the key is only seen as down in frame 0, since Step
		// clears it after each frame.
		for (int frame = 0; frame < seconds * 60; frame++) Engine.Step (1 / 60f, frame == 0 ? key : KeyCode.None);
	}

	static string On (bool on) => on ? "on" : "off";

	// One line of what the car-selection screen shows.
	public static string Show (CarSelection screen) =>
		$"coins {screen.TotalCoin.text} | car {CarSelection.carNumber} | price {(screen.Cost.transform.parent.gameObject.activeSelf ? screen.Cost.text : "hidden")}"
		+ $" | lock {On (screen.lockIcon[0].enabled)}/{On (screen.lockIcon[1].enabled)} | buy {On (screen.buy.interactable)}/{On (screen.buy.image.enabled)}"
		+ $" | insufficient {On (screen.insufficient.enabled)} | arrows {On (buttons["left"].interactable)}/{On (buttons["right"].interactable)}"
		+ $" | camera {screen._Camera.transform.position} | level {Application.loadedLevelName ?? "none"}";
}

public static class Program {
	public static void Main (string[] args) {
		// Only a first argument of exactly "Field" picks the field, and anything else opens the
		// car screen.
		if (args.Length > 0 && args[0] == "Field") PlayField (); else PlayCarScreen ();
	}

	static void PlayCarScreen () {
		var screen = Scenes.CarScreen ();
		// The first pass uses an empty line, so Start runs and the screen is printed before any
		// input; the loop ends at end of input or once a level is loaded.
		for (var line = ""; line != null && Application.loadedLevelName == null; line = Console.ReadLine ()?.Trim ()) {
			// "esc" and unknown words click nothing, but they still step half a second and print
			// the screen.
			if (Scenes.buttons.TryGetValue (line, out var button)) button.Click ();
			Scenes.Play (0.5f, line == "esc" ? KeyCode.Escape : KeyCode.None);
			Console.WriteLine (Scenes.Show (screen));
		}
	}

	static void PlayField () {
		var game = Scenes.Field ();
		// Three seconds lets the spawners lay out their coins before they are listed.
		Scenes.Play (3);
		foreach (var spawner in Scenes.spawners)
			Console.WriteLine (spawner + ": " + string.Join (" ", Scenes.Coins (spawner).Select (c => c.position)));
		for (string line; (line = Console.ReadLine ()) != null;) {
			try {
				// "2 10 -4 45" moves Player2 to (10, 1, -4) facing yaw 45; extra numbers are
				// ignored, and a fraction in P is truncated, so 1.5 means player 1.
				var v = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (float.Parse).ToArray ();
				var player = game.Players[(int)v[0] - 1].transform;
				player.position = new Vector3 (v[1], 1, v[2]);
				player.eulerAngles = new Vector3 (0, v[3], 0);
			} catch (Exception) {
				Console.WriteLine ("type P X Z YAW, P 1 or 2");
				continue;
			}
			Scenes.Play (0.1f);
			foreach (var shadow in Scenes.shadows)
				Console.WriteLine (shadow + " " + Scenes.Find (shadow).position + " yaw " + Scenes.Find (shadow).eulerAngles.y);
		}
	}
}
