/*
 * Base for checks that report, through IsSatisfied, whether something holds.
 */
namespace HyperCasual.Conditions {
    public abstract class Condition {
        public abstract bool IsSatisfied();
    }
}
