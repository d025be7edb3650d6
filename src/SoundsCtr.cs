/*
 * Plays effects as one-shots on source and swaps background tracks on the separate music source.
 * Each scene builds its own copy and reaches it through the static instance.
 */
using UnityEngine;

public class SoundsCtr : MonoBehaviour
{
    public AudioSource source;
    public AudioSource music;

    public AudioClip heroSpawn;
    public AudioClip heroMiss;
    public AudioClip heroDie;
    public AudioClip heroGetDamage;
    public AudioClip gameBGM;
    public AudioClip menuBGM;

    public static SoundsCtr instance;

    private void Awake()
    {
        instance = this;
    }

    public void HeroSpawn()
    {
        source.PlayOneShot(heroSpawn);
    }

    public void PlayGameBGM()
    {
        PlayMusic(gameBGM);
    }

    public void StopGameBGM()
    {
        // Both Stop methods stop the music source, whatever clip it holds.
        music.Stop();
    }

    public void PlayMenuBGM()
    {
        PlayMusic(menuBGM);
    }

    public void StopMenuBGM()
    {
        music.Stop();
    }

    /// <summary>
    /// The low-latency bypass source is played when one is given, else the clip.
    /// </summary>
    public void HeroAttack(AudioClip clip, AndroidAudioBypass.BypassAudioSource bypassSource)
    {
        if (bypassSource != null)
        {
            bypassSource.Play();
        }
        else
        {
            source.PlayOneShot(clip);
        }
    }

    public void HeroMiss()
    {
        source.PlayOneShot(heroMiss);
    }

    public void HeroDie()
    {
        source.PlayOneShot(heroDie);
    }

    public void HeroGetDamage()
    {
        source.PlayOneShot(heroGetDamage);
    }

    private void PlayMusic(AudioClip clip)
    {
        // Setting the clip and then calling Play starts the new track from its beginning,
        // replacing any track already playing.
        music.clip = clip;
        music.Play();
    }
}
