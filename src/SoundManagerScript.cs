using UnityEngine;

public class SoundManagerScript : MonoBehaviour
{
    public static AudioClip shootSound;
    public static AudioClip enemyDeathSound;
    static AudioSource audioSrc;

    
    // Start is called before the first frame update
    void Start()
    {
        // Clips load by name from a Resources folder; PlaySound needs Start to have run first.
        shootSound = Resources.Load<AudioClip>("fire");
        enemyDeathSound = Resources.Load<AudioClip>("enemyDeath");
        
        audioSrc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {}
    public static void PlaySound(string clip)
    {
        audioSrc.PlayOneShot(clip == "enemyDeath" ? enemyDeathSound : shootSound);
    }
}
