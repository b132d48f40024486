/*
 * Reports a connection whenever Unity's reachability is anything other than NotReachable.
 */
using UnityEngine;

namespace HyperCasual
{
    public static class ApplicationStatusDetector
    {
        public static bool HasNetworkConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
