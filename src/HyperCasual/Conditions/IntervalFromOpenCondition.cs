/*
 * Holds when the seconds since the game started, from Unity's Time.time, compare true against the
 * span in seconds.
 */
using UnityEngine;

namespace HyperCasual.Conditions
{
    public class IntervalFromOpenCondition : IntervalCondition
    {
        public IntervalFromOpenCondition(UnityTimeSpan span, Calculator.CompareOperation compare) : base(span, compare) { }

        public override bool IsSatisfied()
        {
            return Calculator.Calculate(Time.time, compare, span.ToTotalSeconds());
        }

    }
}
