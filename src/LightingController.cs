/*
 * Chooses a time-of-day lighting from the play count and applies it to the ambient light and the
 * water material. Start works out the phase: playcount is PlayCount % 2 and timeIndex is PlayCount
 * % 6 / 2, so a PlayCount of 5 gives playcount 1 and timeIndex 2. Each end of the Back state
 * counts one play, and every second play moves timeIndex on through 0, 1, 2 and back to 0.
 * ChangeLighting's switch maps every value to the Day setting.
 */
using System;
using HyperCasual;
using UniRx;
using UnityEngine;

public class LightingController : SingletonMonoBehaviour<LightingController>
{
    [SerializeField]
    Material LPWater;
    [SerializeField]
    Material WheelTrail;
    [SerializeField]
    private LightSetting Day;
    public enum LightTime
    {
        Day,
        Evening,
        Night,
    }
    int playcount = 0;
    int timeIndex = 0;
    // Start is called before the first frame update
    void Start()
    {
        playcount = ScoreManager.Instance.PlayCount % 2;
        timeIndex = ScoreManager.Instance.PlayCount % 6 / 2;
        ChangeLighting((LightTime)timeIndex);

        StateManager.Back.OnEnd.Subscribe(_ =>
        {
            playcount++;
            if (playcount >= 2)
            {
                playcount = 0;
                timeIndex = (timeIndex + 1) % 3;
                ChangeLighting((LightTime)timeIndex);
            }
        });
    }

    public void ChangeLighting(LightTime time)
    {
        LightSetting setting;
        switch (time)
        {
            // Evening and Night also fall through to this case and get the Day setting.
            default:
            case LightTime.Day:
                {
                    setting = Day;
                    break;
                }
        }
        RenderSettings.ambientLight = setting.Ambient;
        LPWater.SetColor("_SunColor", setting.SunColor);
        LPWater.SetColor("_Color", setting.SeaColor);
        // Since every case selects Day, this always activates Day's extra objects.
        Day.MiscObjecs.SetActive(setting == Day);
    }

    [Serializable]
    class LightSetting
    {
        public GameObject MiscObjecs;
        public Color SunColor,SeaColor,Ambient,WheelTrailColor;
    }
}
