/*
 * Declares a callback taking a fire projectile script and a position.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DigitalRuby.PyroParticles
{
    public delegate void FireProjectileCollisionDelegate(FireProjectileScript script, Vector3 pos);
}
