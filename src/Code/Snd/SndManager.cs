/*
 * Plays the game's music and sound effects through a static Instance that is set in Start and kept
 * across scene loads. The music loops on bgSource, delayed by the length of the intro clip. Wave
 * and stomper sounds share sndsSource through PlayOneShot, and explosions use explSource.
 */
using UnityEngine;

public class SndManager : MonoBehaviour
{

    public AudioClip frontWaveSnd;
    public AudioClip lineWaveSnd;
    public AudioClip radWaveSnd;
    public AudioClip stomperSnd;
    public AudioClip explSnd;
    public AudioClip bgMusic;

    public AudioSource bgSource;
    public AudioSource sndsSource;

    public AudioClip introSnd;
    public AudioSource explSource;

    private static SndManager instance;

    public static SndManager Instance
    {
        get {return instance;}
    }
     void Start()
     {
       instance = this;
       // Keeps this object alive when Splash loads the next scene.
       DontDestroyOnLoad(this);

       bgSource.clip = bgMusic;
       sndsSource.playOnAwake = false;
       sndsSource.loop = false;

       bgSource.loop = true;
       bgSource.PlayDelayed(introSnd.length);
     }

     public void FrontWaveSnd()
     {
        // Reset to 1 each time because StomperSnd leaves the shared source at 0.7.
        sndsSource.volume=1;
        sndsSource.PlayOneShot(frontWaveSnd);
     }

     public void LineWaveSnd()
     {
        sndsSource.volume=1;
        sndsSource.PlayOneShot(lineWaveSnd);

     }

     public void RadWaveSnd()
     {
        sndsSource.volume=1;
        sndsSource.PlayOneShot(radWaveSnd);
     }

     public void StomperSnd()
     {
        sndsSource.volume=0.7f;
        sndsSource.PlayOneShot(stomperSnd);
     }

    public void ExplSnd()
     {
        explSource.PlayOneShot(explSnd);
     }
}
