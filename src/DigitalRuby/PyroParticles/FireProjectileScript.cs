using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A fire projectile: once started it flies along its forward axis and, when its Duration ends,
    /// stops and destroys itself. Its hits are handled by what it hits (tag "Fireball").
    /// </summary>
    public class FireProjectileScript : FireBaseScript
    {
        /// <summary>Layers the projectile collides with, as a bit mask.</summary>
        public int ProjectileCollisionLayers = -1;

        public float ProjectileSpeed = 60f;

        public override bool IsProjectile => true;

        public override void Stop()
        {
            base.Stop();
            Destroy(gameObject);
        }

        protected override void Update()
        {
            if (Running)
            {
                GetComponent<Rigidbody>().velocity = transform.forward * ProjectileSpeed;
            }
            base.Update();
        }
    }
}
