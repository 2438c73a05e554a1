using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq.Expressions;
using UnityEngine.Events;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// Callback raised with the swarm and the single meteor object that collided.
    /// </summary>
    public delegate void MeteorSwarmCollisionDelegate(MeteorSwarmScript script, GameObject meteor);

    /// <summary>
    /// Implemented by objects that receive collisions forwarded from another object.
    /// </summary>
    public interface ICollisionHandler
    {
        /// <summary>
        /// Handle a Unity collision event
        /// </summary>
        /// <param name="obj">Object that collided</param>
        /// <param name="c">Collision parameters</param>
        void HandleCollision(GameObject obj, Collision c);
    }
}
