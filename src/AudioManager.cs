/*
 * Plays sound clips, each through its own AudioSource. GetOrMakeSound adds the source to the
 * manager's object the first time a clip is asked for and keeps it in a dictionary keyed by the
 * clip. PlaySound with Interrupt_Same_Sound stops the clip's source before playing it, so the clip
 * starts again from the beginning.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays every clip through one AudioSource of its own on the manager's object. The click, pop and buy
/// clips are blank placeholders until art is assigned.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public enum TypeOfSound
    {
        SoundEffect
    }

    public enum SoundBehavior
    {
        Interrupt_Same_Sound
    }

    public AudioClip ClickSound = new AudioClip { name = "Click" };
    public AudioClip PopSound = new AudioClip { name = "Pop" };
    public AudioClip BuySound = new AudioClip { name = "Buy" };

    /// <summary>
    /// Keyed by clip reference. A null clip makes the dictionary throw ArgumentNullException.
    /// </summary>
    private readonly Dictionary<AudioClip, AudioSource> sources = new Dictionary<AudioClip, AudioSource>();

    public AudioSource GetOrMakeSound(AudioClip clip, TypeOfSound type)
    {
        AudioSource source;
        if (!sources.TryGetValue(clip, out source))
        {
            // Sources only accumulate, one per distinct clip ever played.
            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            sources[clip] = source;
        }
        return source;
    }

    public void PlaySound(AudioClip clip, TypeOfSound type, SoundBehavior behavior)
    {
        AudioSource source = GetOrMakeSound(clip, type);
        // Stopping first makes a repeated sound start over.
        if (behavior == SoundBehavior.Interrupt_Same_Sound)
        {
            source.Stop();
        }
        source.Play();
    }

    public void PlayClickSound()
    {
        PlaySound(ClickSound, TypeOfSound.SoundEffect, SoundBehavior.Interrupt_Same_Sound);
    }

    public void PlayPopSound()
    {
        PlaySound(PopSound, TypeOfSound.SoundEffect, SoundBehavior.Interrupt_Same_Sound);
    }

    public void PlayBuySound()
    {
        PlaySound(BuySound, TypeOfSound.SoundEffect, SoundBehavior.Interrupt_Same_Sound);
    }
}
