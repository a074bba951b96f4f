/*
 * Builds the game world by hand. Launch registers nine scene names (the menu at index 0, then
 * Level1 to Level8), hooks LayOut to every scene load, loads the menu, adds the ad object and runs
 * a frame. LayOut builds each level scene afresh and stores its GameManaging, eggs, checkpoint and
 * player in the static fields, replacing the previous level's. Egg and EnterCheckPoint act on
 * those fields, so they find something only once a level has loaded, and Launch must come first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part in running the game: the build's scenes laid out as the editor would save them, the
/// launch, the frames, and what the player's body does in a level.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Seconds per frame, so ten frames make one second of game time.
	/// </summary>
	public const float Frame = 0.1f;
	public static GameManaging Game;
	/// <summary>
	/// Starts empty so that Egg finds nothing and returns false before any level is loaded.
	/// </summary>
	public static GameObject[] Eggs = new GameObject[0];
	public static GameObject CheckPoint;
	public static GameObject Player;

	public static void Launch(){
		SceneManager.scenesInBuild = new[] { "MainMenu", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8" };
		SceneManager.sceneLoaded = LayOut;
		SceneManager.LoadScene (0);
		new GameObject ("Ads") { tag = "Ads" }.AddComponent<GoogleMobileAdsDemoScript> ();
		Engine.RunFrame (Frame);
	}

	public static void Wait(float seconds){
		// Rounds to whole frames: Wait(61) runs 610 frames and Wait(24.9) runs 249, while a wait
		// under half a frame, or a negative one, runs none.
		for (int frames = (int)Math.Round (seconds / Frame); frames > 0; frames--)
			Engine.RunFrame (Frame);
	}

	// The player runs into the newest egg that shows; false when none shows.
	public static bool Egg(){
		// Eggs destroyed by a pickup test as false here, so only live eggs that show are
		// candidates.
		var egg = Array.FindLast (Eggs, e => e && e.activeSelf);
		if (egg)
			egg.SendMessage ("OnCollisionEnter", new Collision { gameObject = Player });
		return egg;
	}

	// The player walks into the checkpoint; false when it doesn't show.
	public static bool EnterCheckPoint(){
		if (!CheckPoint || !CheckPoint.activeSelf)
			return false;
		CheckPoint.SendMessage ("OnTriggerEnter", Player.GetComponent<Collider> ());
		return true;
	}

	static void LayOut(Scene scene){
		// Build index 0 is the menu and gets no level objects.
		if (scene.buildIndex == 0)
			return;
		Game = new GameObject ("GameManager").AddComponent<GameManaging> ();
		Game.gameObject.AddComponent<AudioSource> ();
		// The mission number is the build index, so Level3 plays mission 3; every mission gets the
		// same targets set below.
		Game.MissionCall = scene.buildIndex;
		Game.TotalKills = 3;
		Game.TotalEggs = 3;
		Game.timeLimit = 60;
		Game.EarnCoins = 100;
		Game.missionCompleteSound = new AudioClip { name = "MissionComplete" };
		// Each label's own object doubles as the panel the game shows or hides, which Show checks
		// before printing the label.
		Game.TimeText = (Game.timeElapsedText = Label ("TimeText")).gameObject;
		Game.DinoUI = (Game.KillsText = Label ("DinoUI")).gameObject;
		Game.EggsUI = (Game.TotalEgssText = Label ("EggsUI")).gameObject;
		Game.CoinsText = Label ("CoinsText");
		Game.EarnCoinsText = Label ("EarnCoinsText");
		Game.MissionCompCanvas = Hidden ("MissionCompCanvas");
		Game.MissionFailCanvas = Hidden ("MissionFailCanvas");

		var calculation = new GameObject ("Calculations").AddComponent<Calculation> ();
		calculation.WinPowerAnimation = Hidden ("WinPowerAnimation");
		calculation.AdditionalAnimation = Hidden ("AdditionalAnimation");
		CheckPoint = Hidden ("CheckPoint");
		CheckPoint.AddComponent<AudioSource> ();
		var checkPoint = CheckPoint.AddComponent<CheckPointNextLvL> ();
		checkPoint.CheckPointSound = new AudioClip { name = "CheckPoint" };
		checkPoint.calculationsObject = calculation.gameObject;

		Eggs = new GameObject[3];
		var next = CheckPoint;
		// Built from last to first so each egg points at the one after it: Egg3 leads to the
		// checkpoint, Egg2 to Egg3 and Egg1 to Egg2, and only Egg1 starts shown.
		for (int i = Eggs.Length - 1; i >= 0; i--) {
			Eggs[i] = new GameObject ("Egg" + (i + 1));
			Eggs[i].SetActive (i == 0);
			Eggs[i].AddComponent<AudioSource> ();
			var egg = Eggs[i].AddComponent<EggsCollection> ();
			egg.CheckPointSound = new AudioClip { name = "EggPickUp" };
			egg.nextCheckPoint = next;
			next = Eggs[i];
		}

		Player = new GameObject ("Player") { tag = "Player" };
		Player.AddComponent<FPSPlayer> ();
		Player.AddComponent<Collider> ();
		new GameObject ("SceneController").AddComponent<SceneController> ();
	}

	static Text Label(string name){
		return new GameObject (name).AddComponent<Text> ();}

	static GameObject Hidden(string name){
		var hidden = new GameObject (name);
		hidden.SetActive (false);
		return hidden;
	}
}
