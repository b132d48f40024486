/*
 * Holds a duration as a serialized double of seconds and converts it to a TimeSpan on demand.
 */
using System;
using UnityEngine;

namespace HyperCasual
{
    /// <summary>
    /// A TimeSpan that Unity can serialize, kept as total seconds.
    /// </summary>
    [Serializable]
    public struct UnityTimeSpan
    {
        [SerializeField]
        private double totalSeconds;

        public static UnityTimeSpan CreateFromTotalSeconds(double totalSeconds)
        {
            return new UnityTimeSpan { totalSeconds = totalSeconds };
        }

        public TimeSpan ToTimeSpan()
        {
            return TimeSpan.FromSeconds(totalSeconds);
        }

        public double ToTotalSeconds()
        {
            return totalSeconds;
        }

        /// <summary>
        /// Uses TimeSpan formatting: 90 seconds prints 00:01:30 and 86400 prints 1.00:00:00.
        /// </summary>
        public override string ToString()
        {
            return ToTimeSpan().ToString();
        }
    }
}
