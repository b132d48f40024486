/*
 * Adds an extension that reports whether a member carries at least one attribute of type T.
 */
using System.Linq;
using System.Reflection;

namespace HyperCasual
{
    public static class ReflectionExtensions
    {
        public static bool HasCustomAttribute<T>(this MemberInfo mi, bool inherit)
            where T : System.Attribute => mi.GetCustomAttributes(typeof(T), inherit).Any();
    }
}
