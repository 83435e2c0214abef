/*
 * Plays clips loaded from Resources by numeric id through one AudioSource held statically and
 * created in Awake. Switch gates all playback and calls Stop on the source when turned off.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds by id (0-14) while sound is switched on.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioSource source;
    static bool _switch;

    public static bool Switch
    {
        get { return _switch; }
        set
        {
            _switch = value;
            if (!value && source != null)
                source.Stop();
        }
    }

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        Switch = SetCtrl.Music;
    }

    /// <summary>
    /// A looping sound replaces the source's clip, while a one-shot plays over it. Nothing plays
    /// before Awake or while Switch is off.
    /// </summary>
    public static void Play(int id, bool loop = false)
    {
        if (!Switch || source == null)
            return;
        AudioClip clip = Resources.Load<AudioClip>("Audio/" + id);
        if (loop)
        {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
        else
            source.PlayOneShot(clip);
    }
}
