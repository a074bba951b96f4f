using UnityEngine;

public class HitDamage : MonoBehaviour {


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only collisions with objects tagged "Flesh" pass this check.
	/// </summary>
	void OnCollisionEnter(Collision hit){
		if (hit.gameObject.tag == "Flesh")
		{
			
		}
	}
}
