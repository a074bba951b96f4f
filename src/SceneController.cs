using UnityEngine;

public class SceneController : MonoBehaviour {

	// 1 or 2, drawn when the level starts; CheckPointNextLvL branches on it.
	public static int RandomLvL;

	void Start () {

		RandomLvL = Random.Range (1, 3);
	}
}
