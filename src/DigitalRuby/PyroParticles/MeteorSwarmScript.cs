using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A meteor strike: while it runs, it drops copies of MeteorPrefab (tagged "meteor") from above
    /// random points around it, MeteorsPerSecondRange of them each second, each sized by ScaleRange,
    /// falling at MeteorSpeed and destroyed MeteorLifeTime seconds after it spawns.
    /// </summary>
    public class MeteorSwarmScript : FireBaseScript
    {
        public GameObject MeteorPrefab;
        public RangeOfIntegers MeteorsPerSecondRange = new RangeOfIntegers { Minimum = 3, Maximum = 6 };
        public RangeOfFloats ScaleRange = new RangeOfFloats { Minimum = 0.5f, Maximum = 1.5f };
        public float Radius = 60f;
        public float Height = 150f;
        public float MeteorSpeed = 50f;
        public float MeteorLifeTime = 5f;

        private float nextSecond;

        protected virtual void Awake()
        {
            Duration = float.MaxValue;
        }

        /// <summary>A new strike starts afresh: its first meteors fall now.</summary>
        public void ResetParams()
        {
            nextSecond = Time.time;
        }

        protected override void Update()
        {
            base.Update();
            if (!Running || Time.time < nextSecond)
            {
                return;
            }
            nextSecond = Time.time + 1f;
            int count = Random.Range(MeteorsPerSecondRange.Minimum, MeteorsPerSecondRange.Maximum + 1);
            for (int i = 0; i < count; i++)
            {
                Vector3 pos = transform.position + new Vector3(Random.Range(-Radius, Radius), Height, Random.Range(-Radius, Radius));
                GameObject meteor = Instantiate(MeteorPrefab, pos, Quaternion.identity) as GameObject;
                meteor.tag = "meteor";
                float scale = Random.Range(ScaleRange.Minimum, ScaleRange.Maximum);
                meteor.transform.localScale = new Vector3(scale, scale, scale);
                meteor.GetComponent<Rigidbody>().velocity = Vector3.down * MeteorSpeed;
                Destroy(meteor, MeteorLifeTime);
            }
        }
    }
}
