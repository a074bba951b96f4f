/*
 * Plays the game headless through its engine loop and checks each mission's outcome, the HUD,
 * saved progress and ads. The constructor resets the engine and the statics that would carry over,
 * sends console output to a buffer and launches, so tests don't see each other's coins or ad
 * state. Load, Frame and Kill do what Program's load, frame and kill commands do. Printed hands
 * back, then clears, what was printed since its last call, letting a test ignore the setup's
 * output.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share static state, as in the game.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game with the example's scenes, as a fresh process would, and plays it
/// frame by frame as the example does.
/// </summary>
public class GameTests {

	/// <summary>
	/// Unity Ads shows its "video" placement by default, while AdMob and Chartboost print "shows
	/// interstitial", so this matches an interstitial from any of the three.
	/// </summary>
	const string Interstitial = "shows (interstitial|video)";
	readonly StringWriter printed = new StringWriter ();

	public GameTests () {
		Engine.Reset ();
		GameManaging.coins = 0;
		GoogleMobileAdsDemoScript.Noads_State = 0;
		// Redirected before Launch so the launch's output is captured too.
		Console.SetOut (printed);
		Scenes.Launch ();
	}

	static GameManaging Load (int buildIndex) {
		SceneManager.LoadScene (buildIndex);
		// The level is read from Scenes.Game after one frame, once the load has laid it out.
		Frame ();
		return Scenes.Game;
	}

	static void Frame () => Engine.RunFrame (Scenes.Frame);

	static void Kill (int dinosaurs) {
		for (int i = 0; i < dinosaurs; i++)
			GameManaging.Killcount--;
		// One frame after all the kills, so GameManaging sees them together.
		Frame ();
	}

	string Printed () {
		var text = printed.ToString ();
		// Clearing makes the next call return only what was printed after this one.
		printed.GetStringBuilder ().Clear ();
		return text;
	}

	[Fact]
	public void ThreeKillsWinTheKillMissionOnce () {
		Main_Menu.BulletsAdd = 30;
		var game = Load (1);
		Printed ();
		Kill (3);
		// A frame after the win, to show it isn't repeated: one MissionComplete sound, and coins
		// stay at 100.
		Frame ();
		Assert.True (game.MissionCompCanvas.activeSelf);
		Assert.False (game.MissionFailCanvas.activeSelf);
		Assert.Equal (100, GameManaging.coins);
		Assert.Equal (100, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (30, PlayerPrefs.GetInt ("bullet"));
		// Winning level 1 saves 2, the next level's number; CompletedLevelsOnlyMovesForward covers
		// the case where a higher number is already stored.
		Assert.Equal (2, PlayerPrefs.GetInt ("CompletedLevels"));
		var output = Printed ();
		Assert.Single (Regex.Matches (output, "plays MissionComplete"));
		Assert.Matches (Interstitial, output);
	}

	[Fact]
	public void EachEggShowsTheNextAndThreeWinTheEggMission () {
		var game = Load (2);
		for (int i = 0; i < 3; i++) {
			var next = i < 2 ? Scenes.Eggs[i + 1] : Scenes.CheckPoint;
			Assert.False (next.activeSelf);
			Assert.True (Scenes.Egg ());
			// The same egg touched again before it goes counts once.
			Scenes.Eggs[i].SendMessage ("OnCollisionEnter", new Collision { gameObject = Scenes.Player });
			Frame ();
			// The egg count goes from 3 to 2, 1 and 0, one per egg, though each egg is touched
			// twice.
			Assert.Equal (2 - i, GameManaging.EggsCount);
			Assert.True (next.activeSelf);
			// The egg lasts one frame after it is counted and is destroyed on the next.
			Frame ();
			Assert.True (Scenes.Eggs[i]);
			Frame ();
			Assert.False (Scenes.Eggs[i]);
		}
		Assert.True (game.MissionCompCanvas.activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt ("CompletedLevels"));
	}

	[Fact]
	public void TimeRunningOutFailsTheTimedMission () {
		PlayerPrefs.SetInt ("Coins", 50);
		PlayerPrefs.SetInt ("CompletedLevels", 2);
		var game = Load (3);
		// 610 frames, past the 60 s limit; the saved 50 coins and level 2 stay as they were.
		Scenes.Wait (61);
		Assert.True (game.MissionFailCanvas.activeSelf);
		Assert.False (game.MissionCompCanvas.activeSelf);
		Assert.Equal (50, GameManaging.coins);
		Assert.Equal (50, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("CompletedLevels"));
	}

	[Fact]
	public void SurvivingTheTimeWinsMissionFive () {
		var game = Load (5);
		// 59 s is short of the 60 s limit; two more seconds pass it.
		Scenes.Wait (59);
		Assert.False (game.MissionCompCanvas.activeSelf);
		Scenes.Wait (2);
		Assert.True (game.MissionCompCanvas.activeSelf);
	}

	[Fact]
	public void DeathFailsAndRestartLaysTheLevelOutAgain () {
		var game = Load (1);
		Kill (1);
		FPSPlayer.LoadleveStat = true;
		Frame ();
		Assert.True (game.MissionFailCanvas.activeSelf);
		game.Restart ();
		Frame ();
		Frame ();
		var again = Scenes.Game;
		Assert.NotSame (game, again);
		Assert.Equal ("Level1", SceneManager.GetActiveScene ().name);
		// The new level reseeds the kill count to 3 and ScoreStop to 0.
		Assert.Equal (3, GameManaging.Killcount);
		Assert.Equal (0, again.ScoreStop);
		Assert.False (again.MissionFailCanvas.activeSelf);
	}

	[Fact]
	public void KillsUsedUpFailTheEggMission () {
		var game = Load (7);
		// Mission 7 counts eggs but lets kills run out: three kills bring Killcount to 0, which
		// fails it.
		Kill (3);
		Assert.True (game.MissionFailCanvas.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void HudShowsEachMissionsCountersAndTheTimeLeft () {
		// Indexed by mission; slot 0 stands for the menu and is never read.
		string[] shown = { "", "kills", "eggs", "time kills", "time eggs", "time", "time kills eggs", "eggs", "time eggs" };
		for (int mission = 1; mission <= 8; mission++) {
			var game = Load (mission);
			Assert.Equal (shown[mission], ((game.TimeText.activeSelf ? "time " : "") + (game.DinoUI.activeSelf ? "kills " : "") + (game.EggsUI.activeSelf ? "eggs" : "")).Trim ());
		}
		// The load took one frame, so 249 more make 25 s, leaving 60 − 25 = 35 s on the clock.
		Scenes.Wait (24.9f);
		Assert.Equal ("Time:0:35", Scenes.Game.timeElapsedText.text);
	}

	[Fact]
	public void PauseStopsTheClockAndShowsAnAdUntilResume () {
		var game = Load (3);
		Scenes.Wait (1);
		Printed ();
		var time = game.MissionTime;
		var label = game.timeElapsedText.text;
		game.Paused ();
		Scenes.Wait (2);
		// MissionTime counts down, as the check after resume shows, and a pause freezes both it
		// and its label.
		Assert.Equal (time, game.MissionTime);
		Assert.Equal (label, game.timeElapsedText.text);
		Assert.Matches (Interstitial, Printed ());
		game.Resume ();
		Frame ();
		Assert.True (game.MissionTime < time);
		// Restarting from the pause menu starts the new level's clock.
		game.Paused ();
		game.Restart ();
		Frame ();
		time = Scenes.Game.MissionTime;
		Frame ();
		Assert.True (Scenes.Game.MissionTime < time);
	}

	[Fact]
	public void NextLevelAndMainMenuKeepCoinsAndTheAdObject () {
		var ads = GameObject.FindGameObjectWithTag ("Ads");
		var game = Load (1);
		Kill (3);
		// Zeroing the static shows that NextLevel takes its coins from the 100 saved by the win.
		GameManaging.coins = 0;
		game.NextLevel ();
		Frame ();
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal (100, GameManaging.coins);
		Assert.Same (ads, GameObject.FindGameObjectWithTag ("Ads"));
		Scenes.Game.MainManu ();
		Frame ();
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
		Assert.True (ads);
	}

	[Fact]
	public void RewardedAdGrantsAThousandCoins () {
		Load (1).RewardedAds ();
		Assert.Equal (1000, GameManaging.coins);
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void CheckPointShowsTheAdditionalAnimationOnlyInLevelOne () {
		// Out of range, so the check below proves that loading the level drew a new value.
		SceneController.RandomLvL = 0;
		Load (2);
		Assert.InRange (SceneController.RandomLvL, 1, 2);
		// The checkpoint stays hidden until all three eggs are taken.
		Assert.False (Scenes.EnterCheckPoint ());
		for (int i = 0; i < 3; i++) {
			Scenes.Egg ();
			Frame ();
		}
		var calculation = Scenes.CheckPoint.GetComponent<CheckPointNextLvL> ().calculationsObject.GetComponent<Calculation> ();
		// RandomLvL 2 gives only the win animation, while 1 adds the additional one.
		SceneController.RandomLvL = 2;
		Assert.True (Scenes.EnterCheckPoint ());
		Assert.True (calculation.WinPowerAnimation.activeSelf);
		Assert.False (calculation.AdditionalAnimation.activeSelf);
		SceneController.RandomLvL = 1;
		Scenes.EnterCheckPoint ();
		Assert.True (calculation.AdditionalAnimation.activeSelf);
	}

	[Fact]
	public void CompletedLevelsOnlyMovesForward () {
		PlayerPrefs.SetInt ("CompletedLevels", 5);
		var game = Load (3);
		Kill (3);
		Assert.True (game.MissionCompCanvas.activeSelf);
		// Winning level 3 would save 4, below the 5 stored, so 5 stays; winning level 5 then
		// raises it to 6.
		Assert.Equal (5, PlayerPrefs.GetInt ("CompletedLevels"));
		Load (5);
		Scenes.Wait (61);
		Assert.Equal (6, PlayerPrefs.GetInt ("CompletedLevels"));
	}

	[Fact]
	public void OutcomesInOneFrame () {
		// Mission 8 chains every outcome: a win and a death in one frame give the win alone.
		var game = Load (8);
		// The eggs being done, a death and three kills all land in the same frame.
		GameManaging.EggsCount = 0;
		FPSPlayer.LoadleveStat = true;
		Kill (3);
		Assert.True (game.MissionCompCanvas.activeSelf);
		Assert.False (game.MissionFailCanvas.activeSelf);
		// Mission 3 too: the win comes before a death in the same frame.
		game = Load (3);
		FPSPlayer.LoadleveStat = true;
		Kill (3);
		Assert.True (game.MissionCompCanvas.activeSelf);
		Assert.False (game.MissionFailCanvas.activeSelf);
		// Mission 6 needs both counters.
		game = Load (6);
		Kill (3);
		Assert.False (game.MissionCompCanvas.activeSelf);
		GameManaging.EggsCount = 0;
		Frame ();
		Assert.True (game.MissionCompCanvas.activeSelf);
	}

	[Fact]
	public void EggsAndCheckPointTakeOnlyThePlayer () {
		Load (1);
		// A collider without the Player tag, which touches both the egg and the checkpoint.
		var rock = new GameObject ("Rock").AddComponent<Collider> ();
		Scenes.Eggs[0].SendMessage ("OnCollisionEnter", new Collision { gameObject = rock.gameObject });
		Scenes.CheckPoint.SetActive (true);
		Frame ();
		Scenes.CheckPoint.SendMessage ("OnTriggerEnter", rock);
		Assert.Equal (3, GameManaging.EggsCount);
		Assert.False (Scenes.Eggs[1].activeSelf);
		Assert.False (Scenes.CheckPoint.GetComponent<CheckPointNextLvL> ().calculationsObject.GetComponent<Calculation> ().WinPowerAnimation.activeSelf);
		// An egg with no next checkpoint is never taken.
		var egg = Scenes.Eggs[0].GetComponent<EggsCollection> ();
		egg.nextCheckPoint = null;
		Scenes.Egg ();
		Assert.Equal (3, GameManaging.EggsCount);
		// The count stops at 0.
		egg.nextCheckPoint = Scenes.Eggs[1];
		GameManaging.EggsCount = 0;
		Scenes.Egg ();
		Assert.Equal (0, GameManaging.EggsCount);
	}

	[Fact]
	public void NoAdsShowAndNoCoinsAreGrantedWithDisplayAdsOne () {
		Engine.Reset ();
		// Set before launching again so the new launch starts with the key.
		PlayerPrefs.SetInt ("DisplayAds", 1);
		Scenes.Launch ();
		var game = Load (1);
		Kill (3);
		game.Paused ();
		game.RewardedAds ();
		Assert.DoesNotMatch ("shows (interstitial|video|rewarded)", Printed ());
		// The 100 coins come from the win alone; the rewarded ad added none.
		Assert.Equal (100, GameManaging.coins);
	}

	[Fact]
	public void SkippedOrFailedUnityAdsGrantNothing () {
		var ads = GameObject.FindGameObjectWithTag ("Ads");
		// Calls the result handler directly with the two results other than Finished.
		ads.SendMessage ("HandleShowResult", ShowResult.Skipped);
		ads.SendMessage ("HandleShowResult", ShowResult.Failed);
		Assert.Equal (0, GameManaging.coins);
		Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
	}
}
