/*
 * Base for conditions that compare an elapsed time against a fixed span using a chosen comparison;
 * each subclass supplies the elapsed time in IsSatisfied.
 */
namespace HyperCasual.Conditions
{
    public abstract class IntervalCondition : Condition
    {
        protected UnityTimeSpan span = UnityTimeSpan.CreateFromTotalSeconds(0);
        protected Calculator.CompareOperation compare = Calculator.CompareOperation.LessThanOrEqualTo;

        public IntervalCondition(UnityTimeSpan span, Calculator.CompareOperation compare)
        {
            this.span = span;
            this.compare = compare;
        }

        public override string ToString()
        {
            // Produces the class label, the operator's mark and the span inside brackets.
            return string.Format("[{0}{1}{2}]", "IntervalCondition", Calculator.ToMarkString(compare), span);
        }
    }
}
