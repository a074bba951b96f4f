/*
 * Activates either of two animation objects on request; this class never hides them again.
 */
using UnityEngine;

public class Calculation : MonoBehaviour {

	public GameObject WinPowerAnimation;
	public GameObject AdditionalAnimation;

	public void ShowAnimationWinPower(){
		WinPowerAnimation.gameObject.SetActive (true);}

	public void ActivateAdditionalAnimation(){
		AdditionalAnimation.gameObject.SetActive (true);}
}
