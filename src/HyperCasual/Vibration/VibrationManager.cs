using UniRx;
using UnityEngine;

namespace HyperCasual.Vibration
{
    /// <summary>
    /// Vibrations go to the device only while Setting is 0 (on); 1 is off. Setting is kept in
    /// PlayerPrefs and is the index of the settings screen's on/off tab.
    /// </summary>
    public class VibrationManager : SettingsObject<VibrationManager>
    {
        public enum VibrationType
        {
            ImpactLight,
            ImpactMedium,
            ImpactHeavy,
            NotificationFailure
        }

        const string PrefsKey = "Vibration";
        ReactiveProperty<int> setting;

        public ReactiveProperty<int> Setting
        {
            get
            {
                if (setting == null)
                {
                    setting = new ReactiveProperty<int>(PlayerPrefs.GetInt(PrefsKey, 0));
                    setting.Subscribe(value => PlayerPrefs.SetInt(PrefsKey, value));
                }
                return setting;
            }
        }

        public void Vibrate(VibrationType type)
        {
            if (Setting.Value == 0)
            {
                Haptics.HapticFeedback.Play(type.ToString());
            }
        }
    }
}
