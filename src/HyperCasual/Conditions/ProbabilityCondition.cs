using UnityEngine;

namespace HyperCasual.Conditions {
    /// <summary>
    /// Passes with probability rate, which is clamped to the range 0 to 1.
    /// </summary>
    public class ProbabilityCondition : Condition {
        protected float rate = 0.0f;

        public ProbabilityCondition(float rate) {
            this.rate = Mathf.Clamp01(rate);
        }

        public override bool IsSatisfied() {
            // Random.value can return exactly 0, so rate 0 is checked on its own to make sure it
            // never passes. Rate 1 always passes.
            return rate == 0.0f ? false : (Random.value <= rate);
        }

        public override string ToString() {
            return string.Format("[{0}{1}]", "ProbabilityCondition", rate);
        }
    }
}
