/*
 * Keeps one sound player across scene loads and plays button, fight-start and bump clips through a
 * single effects source, so starting a clip cuts off whichever clip was playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource efxSource;                    //Drag a reference to the audio source which will play the sound effects.
    public AudioSource musicSource;   
	public static SoundManager instance = null;      

    public AudioClip bumpSound;


    public AudioClip buttonSound;

    public AudioClip startFightSound;


    /// <summary>
    /// A second copy, such as one from reloading a scene, destroys its own GameObject so instance
    /// keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

    public void PlaySingle(AudioClip clip)
    {
        efxSource.clip = clip;
        efxSource.Play();
    }

    public void PlayBump()
    {
        PlaySingle(bumpSound);
    }

    public void PlayButton()
    {
        PlaySingle(buttonSound);
    }

    public void PlayFight()
    {
        PlaySingle(startFightSound);
    }
}
