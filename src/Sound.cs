/*
 * Each public method plays one clip once through the AudioSource on Sound's own object. Play
 * checks StatsManager's soundMuted flag at every call, so muting takes effect from the next sound
 * on without any other step.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds, none while the sound is muted.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Sound : MonoBehaviour
{
    public static Sound Instance;
    public AudioClip placeFrameAndRenewClip, deleteClip, buildClip, mailClip;
    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaceFrameAndRenewSound()
    {
        Play(placeFrameAndRenewClip);
    }

    public void DeleteSound()
    {
        Play(deleteClip);
    }

    public void BuildSound()
    {
        Play(buildClip);
    }

    public void MailSound()
    {
        Play(mailClip);
    }

    private void Play(AudioClip clip)
    {
        if (!StatsManager.Instance.soundMuted)
            audioSource.PlayOneShot(clip);
    }
}
