/*
 * Two static integers other scripts can read, kept across scene loads.
 */
using UnityEngine;

public class Main_Menu : MonoBehaviour {

	public static int LevelNumber;
	public static int BulletsAdd;
}
