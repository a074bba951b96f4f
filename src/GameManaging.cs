/*
 * Runs one level's mission. Start resets the static kill and egg counters from the inspector
 * totals, loads the saved coins and shows only the UI that the chosen mission type uses. Each
 * frame, Update checks the win and fail rules for MissionCall through Missions until a result is
 * reached, then refreshes the timer and counters. A win adds EarnCoins to the saved coins and
 * raises the saved "CompletedLevels" mark. A win or a fail shows a canvas, plays a sound and asks
 * the tagged ads object for an interstitial, and the button methods reset Time.timeScale before
 * they load scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class GameManaging : MonoBehaviour {

	/// <summary>
	/// Found by the "Ads" tag in Start, which replaces any inspector value; every ad request goes
	/// to it by SendMessage.
	/// </summary>
	public GameObject Ads;

	[Space (10)]
	[Header("Dino Kill")]
	public static int Killcount;
	public int TotalKills;
	public Text KillsText;
	[Space (10)]
	[Header("Collect Eggs")]
	public static int EggsCount;
	public int TotalEggs;
	public Text TotalEgssText;
	[Space (10)]
	[Header("Time Limit")]
	public float startTime;
	public float timeLimit;
	public Text timeElapsedText;
	/// <summary>
	/// Countdown that Missions compares with zero. It starts at timeLimit and loses Time.deltaTime
	/// each frame, so it stops while Time.timeScale is 0.
	/// </summary>
	public float MissionTime;

	public GameObject TimeText;
	public GameObject MissionCompCanvas;
	public GameObject MissionFailCanvas;
	public GameObject EggsUI;
	public GameObject DinoUI;
	/// <summary>
	/// Mission type from 1 to 8, set in the inspector; it picks both the visible UI in TimeTextShow
	/// and the rule set in Missions. Any other value hides all three UI parts and never ends the
	/// level.
	/// </summary>
	public int MissionCall;

	public AudioSource Anim;
	public AudioClip missionCompleteSound;
	[Space (10)]
	[Header("Coins")]
	public static int coins;
	public Text CoinsText;
	public int EarnCoins;
	public Text EarnCoinsText;
	/// <summary>
	/// Stays 0 while the mission runs. Each result branch sets it to 1, so the reward, canvas,
	/// sound and ad fire once rather than every following frame.
	/// </summary>
	public int ScoreStop;

	void Start(){

		// Must come before CacheAdsStartup, which sends to this object.
		Ads = GameObject.FindGameObjectWithTag ("Ads");
		CacheAdsStartup ();
		Killcount = TotalKills;
		EggsCount = TotalEggs;
		MissionTime = timeLimit;
		// The current static value is the fallback when no "Coins" key has been saved yet.
		coins = PlayerPrefs.GetInt ("Coins", coins);
		PlayerPrefs.GetInt ("CompletedLevels", Main_Menu.LevelNumber);
		TimeTextShow ();
		TextInfoShow ();
		ScoreStop = 0;
		// Assigned last, and read only in Missions, which Update runs after Start.
		Anim = GetComponent<AudioSource> ();
	}

	void Update () {

		if (ScoreStop == 0) {

			Missions(MissionCall);
		}
		// Runs even after ScoreStop is set, so the clock text keeps changing.
		CalculateAndPrintTime ();
		TextInfoShow ();
	}

	public void TimeTextShow(){

		// The timer shows for types 3, 4, 5, 6 and 8; the kill counter for 1, 3 and 6; the egg
		// counter for 2, 4, 6, 7 and 8.
		if (MissionCall == 3 || MissionCall == 4 || MissionCall == 5 || MissionCall == 6 || MissionCall == 8) {
			TimeText.gameObject.SetActive (true);
		} else {
			TimeText.gameObject.SetActive (false);
		}

		if (MissionCall == 1 || MissionCall == 3 || MissionCall == 6) {
			DinoUI.gameObject.SetActive (true);
		} else {
			DinoUI.gameObject.SetActive (false);
		}

		if (MissionCall == 2 || MissionCall == 4 || MissionCall == 6 || MissionCall == 7 || MissionCall == 8) {
			EggsUI.gameObject.SetActive (true);
		} else {
			EggsUI.gameObject.SetActive (false);
		}
	}

	public void CalculateAndPrintTime(){
		MissionTime -= Time.deltaTime;
		// The shown time comes from timeLimit plus startTime minus the time since the level
		// loaded, not from MissionTime. With timeLimit 120, startTime 0 and 45.3 s gone, 74.7
		// remains: floor(74.7 / 60) is 1 and round(74.7 % 60) is 15, giving "Time:1:15". Seconds
		// are not zero-padded, so 65 s left reads "Time:1:5".
		timeElapsedText.text = "Time:" + Mathf.FloorToInt((timeLimit + startTime - Time.timeSinceLevelLoad) / 60)+":"+ Mathf.Round((timeLimit + startTime-Time.timeSinceLevelLoad) % 60);
	}

	public void TextInfoShow(){

		TotalEgssText.text = EggsCount.ToString ();
		KillsText.text = Killcount.ToString ();
		EarnCoinsText.text = EarnCoins.ToString();
		CoinsText.text = coins.ToString ();
	}

	public void Missions(int MissionState){

		// Each case tests its win rule first; a fail branch chained by else is reached only when
		// the win rule is not met.
		switch (MissionState) {

		// Wins when the kill counter reaches zero, fails only on FPSPlayer.LoadleveStat, and has
		// no time limit.
		case 1:
			if (Killcount <= 0) {

				// Main_Menu.BulletsAdd is saved under "bullet" on both outcomes.
				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				// Raises the unlock mark to the next build index but never lowers it: at build
				// index 3, a saved 2 or 3 becomes 4 and a saved 5 stays. A missing key reads as 0,
				// so it becomes the index plus one.
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				// Refreshes at once so the new coin total appears on the completion canvas.
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Same rules as case 1, but the goal is the egg counter.
		case 2:
			if (EggsCount <= 0) {

				PlayerPrefs.SetInt("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt("Coins", coins);
				TextInfoShow ();
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt("bullet", Main_Menu.BulletsAdd);
				Anim.PlayOneShot(missionCompleteSound);
				MissionFailCanvas.gameObject.SetActive (true);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Kills must be finished before MissionTime runs out; a timeout or LoadleveStat fails the
		// mission.
		case 3:
			if (Killcount <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} else if (MissionTime <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			// A death ends the chain, so a win or timeout in the same frame shows one result.
			else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Eggs must be collected before MissionTime runs out.
		case 4:
			if (EggsCount <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} else if (MissionTime <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}

			if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Survival: reaching zero time is the win, and only LoadleveStat fails it.
		case 5:

			if (MissionTime <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} 
			else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Both counters must reach zero before time runs out; one alone is not enough.
		case 6:

			if (Killcount <= 0 && EggsCount <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} else if (MissionTime <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Eggs win, and the kill counter dropping below 1 fails the mission, so here Killcount
		// acts as a limit rather than a target.
		case 7:

			if (EggsCount <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			} else if (Killcount < 1) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;

		// Works like case 7 with a time limit added; the fail checks run in order: kill counter,
		// time, then LoadleveStat.
		case 8:

			if (EggsCount <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				coins += EarnCoins;
				PlayerPrefs.SetInt ("Coins", coins);
				if (PlayerPrefs.GetInt ("CompletedLevels") <= SceneManager.GetActiveScene().buildIndex) 
				{
					PlayerPrefs.SetInt("CompletedLevels", SceneManager.GetActiveScene().buildIndex+1);
				}
				TextInfoShow ();
				MissionCompCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;

			} else if (Killcount < 1) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;

			} else if (MissionTime <= 0) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			else if (FPSPlayer.LoadleveStat) {

				PlayerPrefs.SetInt ("bullet", Main_Menu.BulletsAdd);
				MissionFailCanvas.gameObject.SetActive (true);
				Anim.PlayOneShot(missionCompleteSound);
				ShowAdsInterstitial ();
				ScoreStop = 1;
			}
			break;
		}
	}

		/// <summary>
		/// The interstitial is requested before time freezes, and freezing also halts MissionTime
		/// through deltaTime.
		/// </summary>
		public void Paused(){
		
		ShowAdsInterstitial ();
		Time.timeScale = 0;}
	
		public void Resume(){
		Time.timeScale = 1;}

		/// <summary>
		/// Time.timeScale carries over between scenes, so each loader resets it to 1 first.
		/// </summary>
		public void MainManu(){
			Resume ();
			SceneManager.LoadScene("MainMenu");}

		public void Restart(){
		Resume ();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);}

		public void NextLevel(){
		Resume ();
		// Loads the next scene in build order, the same index saved in "CompletedLevels".
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);}

		/// <summary>
		/// SendMessage calls the named method on every component of the Ads object; the names match
		/// methods of GoogleMobileAdsDemoScript, and SendMessage reaches them even when they are
		/// not public.
		/// </summary>
		public void RewardedAds(){
			Ads.SendMessage ("RewardedAdsRandom");}
	
		public void CacheAdsStartup(){
			Ads.SendMessage ("CacheAds");}

		public void ShowAdsInterstitial(){
			Ads.SendMessage ("RandomAds");}
}
