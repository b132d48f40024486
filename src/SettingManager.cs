using HyperCasual;

/// <summary>The scene's switches for optional parts of the game.</summary>
public class SettingManager : SingletonMonoBehaviour<SettingManager>
{
    public bool EnableKillCameraResult = true;
    public bool EnableMatchingUI = true;
    public bool EnablePrevLifeSaverReward = true;
}
