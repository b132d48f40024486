/*
 * Holds when the time since install, as reported by the user data manager, compares true against
 * the configured span.
 */
using HyperCasual.User;
using UnityEngine;

namespace HyperCasual.Conditions
{
    public class IntervalFromInstallCondition : IntervalCondition
    {
        public IntervalFromInstallCondition(UnityTimeSpan span, Calculator.CompareOperation compare) : base(span, compare) { }

        public override bool IsSatisfied()
        {
            return Calculator.Calculate(SettingsObject<UserDataManager>.Instance.GetTimeSpanFromInstall(), compare, span.ToTimeSpan());
        }

    }
}
