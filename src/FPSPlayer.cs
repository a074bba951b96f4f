using UnityEngine;

public class FPSPlayer : MonoBehaviour {

	// True once the player has died; GameManaging fails the mission on it.
	public static bool LoadleveStat;

	void Start () {

		// Statics survive scene loads, so the player starts each level alive, as GameManaging.Start
		// reseeds its counts.
		LoadleveStat = false;
	}
}
