/*
 * Switches the camera between fixed title and in-game poses and the CameraRig that follows a
 * holder. On Result, and on each frame while the result screen is open, it can point the rig at
 * the player's last attacker. That happens only when the kill-cam setting is on, the player's
 * order is at least 2, and the attacker is not dead. StopKillCam turns the rig off again if that
 * attacker dies while the result is open.
 */
using HyperCasual;
using UniRx;
using UnityEngine;

public class CameraState : MonoBehaviour
{
    [System.Serializable]
    class CameraSetting
    {
        public Vector3 position;
        public Vector3 rotation;
        public float FieldOfView;

    }

    [SerializeField]
    private BallHolderController Player;

    [SerializeField]
    private Camera camera;

    [SerializeField]
    private CameraRig cameraRig;

    [SerializeField]
    private CameraSetting InTitleSetting;

    [SerializeField]
    private CameraSetting InGameSetting;

    /// <summary>
    /// Pose currently applied: -1 none yet, 1 in-game, 2 title; repeated requests for the same pose
    /// are skipped.
    /// </summary>
    int index = -1;

    /// <summary>
    /// True only when the kill-cam setting is enabled and playerOrder is 2 or more.
    /// </summary>
    bool isKillCamMode => SingletonMonoBehaviour<SettingManager>.Instance.EnableKillCameraResult && !(SingletonMonoBehaviour<ScoreManager>.Instance.playerOrder < 2);

    // Start is called before the first frame update
    void Awake()
    {
        // Applied in Awake so the title pose is set before the first frame.
        ChangeTitleState();
    }

    void Start()
    {
        cameraRig.enabled = false;
        StateManager.Title.OnStart.Subscribe(_ =>
        {
            cameraRig.enabled = false;
            ChangeTitleState();
        });

        // Countdown switches to the in-game pose and makes the rig follow the player.
        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            cameraRig.enabled = true;
            cameraRig.ChangeTarget(Player.transform);
            ChangeGameState();
        });

        StateManager.LosePlayer.OnStart.Subscribe(_ =>
        {
            cameraRig.enabled = false;
        });

        StateManager.Result.OnStart.Subscribe(_ =>
        {
            BallHolderController lastBlowPlayer = Player.lastBlowPlayer;

            if (!isKillCamMode || lastBlowPlayer == null)
            {
                return;
            }

            // A dead attacker is not followed.
            if (lastBlowPlayer.isDead)
            {
                return;
            }

            cameraRig.enabled = true;
            cameraRig.ChangeTarget(lastBlowPlayer.transform);
            // Taken off first, so a rival holds one handler however often it is targeted.
            lastBlowPlayer.OnDead -= StopKillCam;
            lastBlowPlayer.OnDead += StopKillCam;
        });
    }
    private void Update()
    {
        // While the success screen is open, the rig is kept off every frame.
        if(SuccessUI.SuccessOpen ==true)
        {
            cameraRig.enabled = false;
        }

        // Repeats the Result check every frame, so the kill-cam can start once an attacker is
        // known.
        if (ResultUI.ResultOpen == true)
        {
            BallHolderController lastBlowPlayer = Player.lastBlowPlayer;

            if (!isKillCamMode || lastBlowPlayer == null)
            {
                return;
            }

            if (lastBlowPlayer.isDead)
            {
                return;
            }

            cameraRig.enabled = true;
            cameraRig.ChangeTarget(lastBlowPlayer.transform);
            // Taken off first, so a rival holds one handler however often it is targeted.
            lastBlowPlayer.OnDead -= StopKillCam;
            lastBlowPlayer.OnDead += StopKillCam;
        }
    }

    /// <summary>
    /// The kill-cam stops when its rival dies while the result is open; in a later round that
    /// rival's death leaves the camera on the player.
    /// </summary>
    void StopKillCam()
    {
        if (ResultUI.ResultOpen)
        {
            cameraRig.enabled = false;
        }
    }

    public void ChangeGameState()
    {
        if (index == 1)
        {
            return;
        }

        index = 1;
        ChangeState(InGameSetting);
    }

    public void ChangeTitleState()
    {
        if (index == 2)
        {
            return;
        }

        index = 2;
        // Entering the title pose also stops the rig, so it does not move the camera away from the
        // fixed pose.
        cameraRig.enabled = false;

        ChangeState(InTitleSetting);
    }

    void ChangeState(CameraSetting setting)
    {
        // Sets the camera transform directly, with rotation given as Euler angles.
        camera.transform.position = setting.position;
        camera.transform.rotation = Quaternion.Euler(setting.rotation);
        camera.fieldOfView = setting.FieldOfView;
    }
}
