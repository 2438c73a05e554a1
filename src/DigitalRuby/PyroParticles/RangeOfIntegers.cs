using System;
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A range of integers with a min and max
    /// </summary>
    [Serializable]
    public struct RangeOfIntegers
    {
        /// <summary>
        /// Minimum value
        /// </summary>
        public int Minimum;

        /// <summary>
        /// Maximum value
        /// </summary>
        public int Maximum;
    }
}
