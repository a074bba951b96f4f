// The game's start: plays Unity's part. It launches the game, takes one command a line from standard
// input, runs a frame after each and prints a line of what the screen shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

const string Commands = "Commands: load N, wait S, egg, checkpoint, kill, die, pause, resume, menu, restart, next, reward";
Scenes.Launch ();
Console.WriteLine (Commands);
Show ();
string line;
// Reads until standard input ends, one command per line.
while ((line = Console.ReadLine ()) != null) {
	var words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
	var game = Scenes.Game;
	try {
		// An empty line matches no case and falls to the default, which prints the usage.
		switch (words.Length == 0 ? "" : words[0]) {
		case "load": SceneManager.LoadScene (int.Parse (words[1])); break;
		case "wait": Scenes.Wait (float.Parse (words[1])); break;
		case "egg": if (!Scenes.Egg ()) Console.WriteLine ("No egg shows."); break;
		case "checkpoint": if (!Scenes.EnterCheckPoint ()) Console.WriteLine ("The checkpoint doesn't show."); break;
		case "kill": GameManaging.Killcount--; break;
		case "die": FPSPlayer.LoadleveStat = true; break;
		// Placed before the level commands so that they run only with a level loaded; continue
		// skips both the frame and the screen line.
		case "pause" or "resume" or "menu" or "restart" or "next" or "reward" when !game:
			Console.WriteLine ("No level is loaded.");
			continue;
		case "pause": game.Paused (); break;
		case "resume": game.Resume (); break;
		case "menu": game.MainManu (); break;
		case "restart": game.Restart (); break;
		case "next": game.NextLevel (); break;
		case "reward": game.RewardedAds (); break;
		default: Console.WriteLine (Commands); continue;
		}
	} catch (Exception e) when (e is FormatException or IndexOutOfRangeException) {
		Console.WriteLine (Commands);
		continue;
	}
	// Every accepted command gets one more frame, after any frames of its own: "wait 1" runs ten
	// and then this one.
	Engine.RunFrame (Scenes.Frame);
	Show ();
}

// One line of what the screen shows.
static void Show () {
	var game = Scenes.Game;
	var screen = "[" + SceneManager.GetActiveScene ().name + "]";
	if (game) {
		if (game.TimeText.activeSelf) screen += " " + game.timeElapsedText.text;
		if (game.DinoUI.activeSelf) screen += " | kills " + game.KillsText.text;
		if (game.EggsUI.activeSelf) screen += " | eggs " + game.TotalEgssText.text;
		screen += " | coins " + game.CoinsText.text + " | earn " + game.EarnCoinsText.text;
		if (game.MissionCompCanvas.activeSelf) screen += " | MISSION COMPLETE";
		if (game.MissionFailCanvas.activeSelf) screen += " | MISSION FAILED";
	}
	// The saved values print even on the menu; PlayerPrefs.GetInt gives 0 for a key never set.
	Console.WriteLine (screen + " | saved Coins " + PlayerPrefs.GetInt ("Coins") + ", CompletedLevels " + PlayerPrefs.GetInt ("CompletedLevels"));
}
