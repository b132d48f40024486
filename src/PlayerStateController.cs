using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Drives the local player through the match states and turns its jumps, hits and death into
/// vibrations. Money is static, so it is shared across instances and scene loads.
/// </summary>
[RequireComponent(typeof(BallHolderController))]
public class PlayerStateController : HyperCasual.SingletonMonoBehaviour<PlayerStateController> {
    private BallHolderController player;
    private Model skinModel;
    public static int Money = 0;

    void Awake() {
        player = GetComponent<BallHolderController>();
        // The body stays kinematic until the countdown starts, so physics cannot move the player
        // in the menus or while matching.
        player.GetComponent<Rigidbody>().isKinematic = true;
        // At match start the player takes the current rank, and a blank name becomes "Player N"
        // with N from 1 to 999, since Range with ints excludes its upper bound.
        StateManager.Match.OnStart.Subscribe((_) => {
            player.Rank = ScoreManager.Instance.Rank;
            if (string.IsNullOrEmpty(player.PlayerName)) {
                player.PlayerName = $"Player {UnityEngine.Random.Range(1, 1000)}";
            }
        });
        StateManager.CountDown.OnStart.Subscribe((_) => {
            // The player is reparented under the game rule object for the round. Physics is turned
            // on only after that, and then the attitude and snowball are reset.
            transform.SetParent(GameRuleController.Instance.transform);
            player.GetComponent<Rigidbody>().isKinematic = false;
            player.initAttitude();
            player.SetSnowBall();
        });
        StateManager.Game.OnFixedUpdate.Subscribe((_) => {
            // The player's physics step runs only while the Game state is ticking, so it stops in
            // every other state.
            player._FixedUpdate();

        });
        StateManager.Result.OnEnd.Subscribe((_) => {
        });
        StateManager.Back.OnEnd.Subscribe((_) => {
            // Back resets the attitude before making the body kinematic again, which returns the
            // player to its menu pose.
            player.initAttitude();
            player.GetComponent<Rigidbody>().isKinematic = true;
        });
        player.OnJumping += (Vector3 dir) => {
            // Jump strength picks the haptic level. A magnitude above 3000 is heavy, above 1500 is
            // medium, and anything else, zero included, is light. For example, 2000 gives medium.
            float scale = dir.magnitude;
            if(scale> 3000) {
                HyperCasual.SettingsObject<HyperCasual.Vibration.VibrationManager>.Instance.Vibrate(HyperCasual.Vibration.VibrationManager.VibrationType.ImpactHeavy);
            }
            else if (scale > 1500) {
                HyperCasual.SettingsObject<HyperCasual.Vibration.VibrationManager>.Instance.Vibrate(HyperCasual.Vibration.VibrationManager.VibrationType.ImpactMedium);
            }
            else {
                HyperCasual.SettingsObject<HyperCasual.Vibration.VibrationManager>.Instance.Vibrate(HyperCasual.Vibration.VibrationManager.VibrationType.ImpactLight);
            }
        };
        player.OnHitSnowballToPlayer += () => {
            HyperCasual.SettingsObject<HyperCasual.Vibration.VibrationManager>.Instance.Vibrate(HyperCasual.Vibration.VibrationManager.VibrationType.ImpactHeavy);
        };
        player.OnHitSnowballToSnowball += () => {
            HyperCasual.SettingsObject<HyperCasual.Vibration.VibrationManager>.Instance.Vibrate(HyperCasual.Vibration.VibrationManager.VibrationType.ImpactLight);
        };
        player.OnDead += () => {
            HyperCasual.SettingsObject<HyperCasual.Vibration.VibrationManager>.Instance.Vibrate(HyperCasual.Vibration.VibrationManager.VibrationType.NotificationFailure);
        };
    }

    public void ChangeSkin(Model newModel) {
        if(skinModel!=null)
            Destroy(skinModel.gameObject);
        this.skinModel = newModel;
        this.skinModel.RegisterController(this.player);
    }

    // Update is called once per frame
    void Update() {
        // While matching is open, rank and name are refreshed every frame, so a rank change before
        // the match starts still shows.
        if (MatchingUI.Open) {
            player.Rank = ScoreManager.Instance.Rank;
            if (string.IsNullOrEmpty(player.PlayerName)) {
                player.PlayerName = $"Player {UnityEngine.Random.Range(1, 1000)}";
            }
        }
        // This looks the UI object up by name every frame. It throws if "UI" or its child
        // "IngameUI" is missing.
        if (GameObject.Find("UI").transform.Find("IngameUI").gameObject.activeSelf) {
            // The two radii leave a band between 10 and 15 units. Props within 15 are hidden
            // first, and the 10 pass then shows the ones nearer than 10. A prop between 10 and 15
            // stays hidden, and one inside 10 is hidden and shown again in the same frame.
            Collider[] colliders = Physics.OverlapSphere(transform.position, 15.0f);
            if (colliders.Length > 0) {
                for (int i = 0; i < colliders.Length; i++) {
                    // Every "Prop" collider must carry FoodProp and a MeshRenderer, and every
                    // "Qiang" collider must carry ShowMesh. Otherwise GetComponent returns null
                    // and this throws.
                    if (colliders[i].tag.Equals("Prop") && colliders[i].gameObject.GetComponent<FoodProp>().show) {
                        colliders[i].gameObject.GetComponent<FoodProp>().show = false;
                        colliders[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
                    }
                    else if (colliders[i].tag.Equals("Qiang") && colliders[i].gameObject.GetComponent<ShowMesh>().show) {
                        colliders[i].gameObject.GetComponent<ShowMesh>().show = false;
                        colliders[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
                    }
                }
            }

            colliders = Physics.OverlapSphere(transform.position, 10.0f);
            if (colliders.Length > 0) {
                for (int i = 0; i < colliders.Length; i++) {
                    if (colliders[i].tag.Equals("Prop") && colliders[i].gameObject.GetComponent<FoodProp>().show == false) {
                        colliders[i].gameObject.GetComponent<FoodProp>().show = true;
                        colliders[i].gameObject.GetComponent<MeshRenderer>().enabled = true;
                        // Only props get a solid collider again when shown. Walls keep whatever
                        // trigger setting they already had.
                        colliders[i].gameObject.GetComponent<Collider>().isTrigger = false;
                    }
                    else if (colliders[i].tag.Equals("Qiang") && colliders[i].gameObject.GetComponent<ShowMesh>().show == false) {
                        colliders[i].gameObject.GetComponent<ShowMesh>().show = true;
                        colliders[i].gameObject.GetComponent<MeshRenderer>().enabled = true;
                    }
                }
            }
        }
    }


}
