using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A fire effect: once started it runs, with its sound, for Duration seconds and then stops by
    /// itself. It starts on its own whenever its object is activated.
    /// </summary>
    public class FireBaseScript : MonoBehaviour
    {
        public AudioClip FireAudioClip;

        /// <summary>Seconds the effect runs once started.</summary>
        public float Duration = 2f;

        public bool Running { get; private set; }

        public virtual bool IsProjectile => false;

        private float startTime;
        private AudioSource fireAudio;

        // Created on first use, since callers stop and pitch effects that were never active.
        private AudioSource FireAudio
        {
            get
            {
                if (fireAudio == null)
                {
                    fireAudio = gameObject.AddComponent<AudioSource>();
                    fireAudio.clip = FireAudioClip;
                    fireAudio.loop = true;
                }
                return fireAudio;
            }
        }

        protected virtual void OnEnable()
        {
            PlayFire();
        }

        public void ManualStart()
        {
            PlayFire();
        }

        public void PlayFire()
        {
            Running = true;
            startTime = Time.time;
            FireAudio.Play();
        }

        public virtual void Stop()
        {
            Running = false;
            FireAudio.Stop();
        }

        public void toPitchSounds()
        {
            FireAudio.pitch = Time.timeScale;
        }

        protected virtual void Update()
        {
            if (Running && Time.time - startTime > Duration)
            {
                Stop();
            }
        }
    }
}
