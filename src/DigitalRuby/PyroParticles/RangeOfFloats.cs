using System;
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A range of floats with a min and max
    /// </summary>
    [Serializable]
    public struct RangeOfFloats
    {
        /// <summary>
        /// Minimum value
        /// </summary>
        public float Minimum;

        /// <summary>
        /// Maximum value
        /// </summary>
        public float Maximum;
    }
}
