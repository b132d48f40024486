/*
 * Answers how long ago the app was first launched, writing that moment on the first call.
 */
using System;
using UnityEngine;

namespace HyperCasual.User
{
    /// <summary>
    /// The first launch's time is recorded once in PlayerPrefs (UTC ticks) and kept.
    /// </summary>
    public class UserDataManager : SettingsObject<UserDataManager>
    {
        const string InstallTimeKey = "UserDataManager.InstallTime";

        /// <summary>
        /// Runs at startup so the time is written on the first launch, not on the first later
        /// query.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void RecordInstallTime()
        {
            Instance.GetTimeSpanFromInstall();
        }

        public TimeSpan GetTimeSpanFromInstall()
        {
            var now = DateTime.UtcNow;
            if (PlayerPrefs.GetString(InstallTimeKey, "") == "")
            {
                PlayerPrefs.SetString(InstallTimeKey, now.Ticks.ToString());
            }
            // On the very first call the stored ticks equal now, so the result is zero.
            return now - new DateTime(long.Parse(PlayerPrefs.GetString(InstallTimeKey, "")), DateTimeKind.Utc);
        }
    }
}
