/*
 * Compares two comparable values with one of six operators, and gives each operator its symbol for
 * display.
 */
using System;

namespace HyperCasual
{
    public static class Calculator
    {
        public enum CompareOperation
        {
            LessThan,
            LessThanOrEqualTo,
            EqualTo,
            NotEqualTo,
            GreaterThanOrEqualTo,
            GreaterThan
        }

        /// <summary>
        /// left operation right, e.g. Calculate(1, LessThan, 2) is true; numbers and TimeSpans alike.
        /// </summary>
        public static bool Calculate<T>(T left, CompareOperation operation, T right) where T : IComparable<T>
        {
            // Only the sign of CompareTo is used: Calculate(5, GreaterThanOrEqualTo, 5) gets 0 and
            // returns true.
            var order = left.CompareTo(right);
            switch (operation)
            {
                case CompareOperation.LessThan: return order < 0;
                case CompareOperation.LessThanOrEqualTo: return order <= 0;
                case CompareOperation.EqualTo: return order == 0;
                case CompareOperation.NotEqualTo: return order != 0;
                case CompareOperation.GreaterThanOrEqualTo: return order >= 0;
                // The default case stands for GreaterThan and also catches any value outside the
                // enum.
                default: return order > 0;
            }
        }

        public static string ToMarkString(CompareOperation operation)
        {
            switch (operation)
            {
                case CompareOperation.LessThan: return "<";
                case CompareOperation.LessThanOrEqualTo: return "<=";
                case CompareOperation.EqualTo: return "==";
                case CompareOperation.NotEqualTo: return "!=";
                case CompareOperation.GreaterThanOrEqualTo: return ">=";
                // Likewise, any value outside the enum prints as >.
                default: return ">";
            }
        }
    }
}
