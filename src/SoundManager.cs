/*
 * Keeps one sound player alive across scenes, and Play(id) swaps the clip on the shared
 * AudioSource, cutting off the current sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
public static SoundManager instance;
public AudioClip[] Sounds;
public AudioSource audioSrc;
    
    void Start()
    {
        instance = this;

    }
    private void Awake()
    {
        // Any later copy destroys itself, so the first one survives scene loads.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Play(int id)
    {
        audioSrc.clip = Sounds[id];
        audioSrc.Play();
    }
  
}
