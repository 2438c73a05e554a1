/*
 * Loops one section of a clip. StartClip seeks to the start time and plays, and a coroutine polls
 * every frame until playback reaches the end time, then restarts the clip while started is true.
 * Start creates the AudioSource, so it must run before playAudioLoop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayLengthLoop : MonoBehaviour
{
    private float audioTimeStart;
    private float audioTimeEnd;
    private bool started = false;

    public AudioClip weaponLoopClip;

    private AudioSource audioSource;

    private Coroutine delayRoutine;

    
    public void playAudioLoop(float timeStart, float timeEnd)
    {
        audioTimeStart = timeStart;
        audioTimeEnd = timeEnd;
        // Calls made while the loop runs only update the bounds. The end time applies at once
        // because the coroutine polls it, and the start time applies at the next restart.
        if (!started)
        {
            started = true;
            StartClip();

        }
    }

    public void stopAudioLoop()
    {
        started = false;
        try
        {
            audioSource.Stop();
        } catch (System.Exception e)
        {
            //ignore
        }

        if (delayRoutine != null)
        {
            StopCoroutine(delayRoutine);
            delayRoutine = null;
        }
    }

    public void toPitchSounds()
    {
        // Ties pitch to the time scale, so at 0.5 the loop plays at half speed and half pitch.
        audioSource.pitch = Time.timeScale;
    }

    // Use this for initialization
    void Start()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = weaponLoopClip;
        audioSource.volume = 0.6f;
        audioSource.spatialBlend = 1f;

    }

    void StartClip()
    {
        audioSource.time = audioTimeStart;
        audioSource.Play();
        delayRoutine = StartCoroutine(DelaySoundStop());
    }

    private IEnumerator DelaySoundStop()
    {
        while (audioSource.time < audioTimeEnd)
        {
            yield return null;
        }
        audioSource.Stop();

        if (started)
            StartClip();

    }
}
