/*
 * When an object tagged "Player" enters this trigger, plays the checkpoint sound and has the
 * Calculation component on calculationsObject show its win animation, adding an extra animation
 * when SceneController.RandomLvL is 1.
 */
using UnityEngine;

public class CheckPointNextLvL : MonoBehaviour
{
    public GameObject calculationsObject;
    public AudioClip CheckPointSound;
    public AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any source assigned in the Inspector with the one on this object, so the object
        // needs an AudioSource.
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            audioSource.PlayOneShot(CheckPointSound);
            audioSource.Play();
            calculationsObject.GetComponent<Calculation>().ShowAnimationWinPower();

            // Only level 1 starts the additional animation; level 2 just logs.
            if (SceneController.RandomLvL == 1)
            {
                calculationsObject.GetComponent<Calculation>().ActivateAdditionalAnimation();
                Debug.Log("Activate Additional animation Lvl 1");
            }
            if (SceneController.RandomLvL == 2)
            {
                Debug.Log("Activate Additional animation Lvl 2");
            }
        }
    }
}
