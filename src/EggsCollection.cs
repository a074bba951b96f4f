using UnityEngine;

public class EggsCollection : MonoBehaviour
{
    public GameObject nextCheckPoint;
    public AudioClip CheckPointSound;
    public AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnCollisionEnter(Collision other)
    {
        // An egg with no next checkpoint assigned ignores the player and is never collected.
        if (nextCheckPoint != null && other.gameObject.tag == "Player")
        {

            GameManaging.EggsCount--;
            // Clamp so extra eggs cannot push the shared count below zero.
            if (GameManaging.EggsCount <= 0)
            {
                GameManaging.EggsCount = 0;
            }

            audioSource.PlayOneShot(CheckPointSound);
            audioSource.Play();
            nextCheckPoint.gameObject.SetActive(true);
            // Cleared so that touching this egg again before it is destroyed doesn't count it twice.
            nextCheckPoint = null;
            Destroy(this.gameObject, 0.3f);
        }
    }
}
