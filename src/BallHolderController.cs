/*
 * Drives one ball-holding character, either the object named "Player" or an AI holder, through a
 * round. Each _FixedUpdate first raycasts for ground contact and then turns and moves the
 * Rigidbody from the input direction. When two holders touch, the higher-level one gains score,
 * may level up and grow, and briefly shows an eating face. The lower-level one is reset to level 1
 * and is then either marked dead or sent below the field to respawn after a countdown.
 * StateManager events reset the holder at countdown start and release its held snowball on Back,
 * and lastBlowPlayer records who last struck or defeated it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HyperCasual;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start fetches this Rigidbody for movement and knockback, so the attribute keeps one on the
/// object.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class BallHolderController : MonoBehaviour
{
    /// <summary>
    /// While true, touching a higher-level holder does nothing; Update sets it after a respawn and
    /// clears it when the timer runs out.
    /// </summary>
    public bool save;

    #region UnitySetting

    [SerializeField]
    GameObject snowBallHoldPos;

    /// <summary>
    /// Multiplies the step length computed in UpdatePosition.
    /// </summary>
    [SerializeField]
    float MoveSensitivity = 1f;

    /// <summary>
    /// Used as the Slerp factor from the current forward to the input direction: 1 faces the input
    /// at once, 0 keeps the current heading.
    /// </summary>
    [SerializeField]
    float RotateSensitivity = 1f;

    /// <summary>
    /// Uniform scale applied by initAttitude.
    /// </summary>
    [SerializeField]
    float DefScale = 2f;

    /// <summary>
    /// Supplies the Direction that UpdatePosition reads on every tick.
    /// </summary>
    [SerializeField]
    ISnowBallInput input;

    [SerializeField]
    RescueArm RescueObject;

    #endregion

    #region Property

    public string PlayerName { get; set; }
    /// <summary>
    /// Experience toward the next level; the threshold is subtracted on level-up, and
    /// ComparePersonByGameScore sorts by it.
    /// </summary>
    public int GameScore = 0;
    /// <summary>
    /// Raised on the winner each time it defeats another holder, in every game type, and used by
    /// ComparePersonByKillCount.
    /// </summary>
    public int KillCountSum = 0;
    public int Rank { get; set; }

    /// <summary>
    /// Set only when defeated outside Infinite mode; it is a separate flag from IsDeath, which
    /// drives the respawn countdown.
    /// </summary>
    public bool isDead { get; private set; } = false;
    /// <summary>
    /// Counted only outside Infinite mode, by the OnKillPlayer handler added in Start, and cleared
    /// by Init.
    /// </summary>
    public int killCount { get; private set; }
    #endregion

    #region フィールド変数

    /// <summary>
    /// Index of the resting face in the swap materials, found at countdown start and put back by
    /// Eat.
    /// </summary>
    int modelFace;

    /// <summary>
    /// Score needed to leave level n is ExpLevel[n-1]; the 15 entries cover levels 1 to 15, and
    /// growth stops at 15.
    /// </summary>
    public static readonly int[] ExpLevel =
    {
        3, 10, 20, 40, 80, 120, 160, 200, 240, 280, 320, 360, 400, 440, 500
    };

    public int Level = 1;
    Rigidbody rigid;
    bool isRescued;
    /// <summary>
    /// Kept current by UpdateStatus; landing detection and the snowball-making coroutine both wait
    /// on it.
    /// </summary>
    bool isStanding = true;

    int onGroundConditionLayerMask;

    /// <summary>
    /// The latest coroutine started by MakeSnowBall, kept so the Back handler can stop it.
    /// </summary>
    Coroutine snowballMakingReserve;
    public SnowBall heldBall { get; private set; }

    public int LifeCount { get; set; }

    //死亡時
    bool IsDeath = false;
    /// <summary>
    /// Position at countdown start, where a holder respawns after an Infinite-mode defeat.
    /// </summary>
    Vector3 StartPoint;

    //画面をたたけば死亡解除の残り時間
    float time=5;
    #endregion

    #region イベント処理

    public event System.Action OnDead;
    public event System.Action<Vector3> OnJumping;
    public event System.Action OnLanding;
    /// <summary>
    /// Raised on the winner, carrying the defeated holder's killCount.
    /// </summary>
    public event System.Action<int> OnKillPlayer;
    public event System.Action OnHitSnowballToSnowball;
    public event System.Action OnHitSnowballToPlayer;

    #endregion

    /// <summary>
    /// Set by a snowball hit, by OnCollisionEnterPlayer and by a defeat; CameraState follows this
    /// holder for its kill-cam.
    /// </summary>
    public BallHolderController lastBlowPlayer { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        GameScore = 0;
        Level = 1;
        rigid = GetComponent<Rigidbody>();
        onGroundConditionLayerMask = LayerMask.GetMask("FieldCollider");

        ///Player
        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            // Each countdown starts from a clean state before the face lookup runs.
            Init();
            GameScore = 0;
            // The current material name is cut to its first six characters and compared with each
            // swap material name; the first match becomes modelFace.
            for (int i = 0; i < gameObject.transform.GetChild(2).GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials.Length; i++)
            {
                if (gameObject.transform.GetChild(2).GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<Renderer>().material.name.Substring(0, 6) == gameObject.transform.GetChild(2).GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[i].name)
                {
                    modelFace = i;
                    break;
                }
            }
            StartPoint = transform.position;
        });


        // Runs when this holder defeats another. Outside Infinite mode it adds one to killCount;
        // the argument is a local copy, so the sender is not changed.
        OnKillPlayer += enemyKillCount =>
        {
            if (ClickObject.type != ClickObject.GameType.Infinite)
            {
                killCount = killCount + 1;
                enemyKillCount = enemyKillCount + 1;
            }
        };

        // On Back the walk animation stops, the held ball goes back to the pool and a pending
        // snowball coroutine is stopped; any exception is only logged.
        StateManager.Back.OnStart.Subscribe(_ =>
        {
            transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move", false);

            try
            {
                // Only an active held ball is handed back to the pool.
                if (heldBall != null && heldBall.gameObject.activeSelf)
                {
                    SingletonMonoBehaviour<PoolManager>.Instance.snowballPool.Return(heldBall);
                    heldBall = null;
                }

                if (!isDead && snowballMakingReserve != null)
                {
                    StopCoroutine(snowballMakingReserve);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        });
    }

    void OnHitPlayer(float size, GameObject player)
    {
        // Aims from a point half a unit ahead of this holder to the other one. Its horizontal
        // size, times 0.7, becomes the upward part. For example, (1,0,0) becomes (750,525,0), and
        // with size 2 the force is (2250,1575,0).
        Vector3 direction = player.transform.position - (transform.position + transform.forward *0.5f);
        direction = direction.normalized;
        direction.y = Mathf.Abs(direction.x) + Mathf.Abs(direction.z);
        direction.y *= 0.7f;
        direction *= 750.0f;
        
        Vector3 shotDir = (1f + size) * direction;
        player.GetComponent<BallHolderController>().OnHitBySnowBall(shotDir, transform.localScale.x, this);
    }

    /// <summary>
    /// Called by name 0.2 s after eating, so the eating face shows only briefly.
    /// </summary>
    void Eat()
    {
        this.gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<Renderer>().sharedMaterial = this.gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[modelFace];
    }

    /// <summary>
    /// Holders of equal level pass through the Player branch with no effect.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {

        if (collision.gameObject.tag == "Player")
        {
            if (collision.gameObject.GetComponent<BallHolderController>().Level < Level)
            {
                // Gain is twice the loser's level, so eating a level-1 holder adds 2.
                GameScore = GameScore + collision.gameObject.GetComponent<BallHolderController>().Level * 2;

                // For example, a Level 2 holder with score 9 eats a level-1 holder: 11 ≥
                // ExpLevel[1] = 10, so the score becomes 1 and Level becomes 3.
                if (GameScore >= ExpLevel[Level - 1] && Level < 15)
                {
                    GameScore = GameScore - ExpLevel[Level - 1];
                    Level += 1;
                    // Grows every axis to the current x scale plus 0.3 over 0.3 s, then nudges the
                    // holder up by 0.01.
                    this.transform.DOScale(this.transform.localScale.x+0.3f, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        transform.position += new Vector3(0, 0.01f, 0);
                    });
                }

                // Material 8 is the eating face, which Eat swaps back after 0.2 s.
                this.gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<Renderer>().sharedMaterial = this.gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[8];
                // An AI holder drops its current food target; the Player plays its sound instead.
                if (this.gameObject.name != "Player")
                    this.gameObject.GetComponent<AIInputWrapper>().Food = null;
                else
                    this.gameObject.GetComponent<AudioSource>().Play();
                Invoke("Eat", 0.2f);

            }
            else if (collision.gameObject.GetComponent<BallHolderController>().Level > Level && save == false)
            {
                Level = 1;
                GameScore = 0;
                if (ClickObject.type != ClickObject.GameType.Infinite)
                {
                    // Outside Infinite mode the winner is credited and this holder stays dead,
                    // with OnDead raised.
                    lastBlowPlayer = collision.gameObject.GetComponent<BallHolderController>();

                    if (lastBlowPlayer != null)
                    {
                        lastBlowPlayer.KillCountSum = lastBlowPlayer.KillCountSum + 1;
                        lastBlowPlayer.OnKillPlayer?.Invoke(killCount);
                    }
                    isDead = true;
                    OnDead?.Invoke();
                }
                else
                {
                    // In Infinite mode the winner is credited the same way, but this holder leaves
                    // the field and starts the respawn countdown.
                    lastBlowPlayer = collision.gameObject.GetComponent<BallHolderController>();

                    if (lastBlowPlayer != null)
                    {
                        lastBlowPlayer.KillCountSum = lastBlowPlayer.KillCountSum + 1;
                        lastBlowPlayer.OnKillPlayer?.Invoke(killCount);
                    }
                    // Sinking 20 units takes the holder off the field until Update moves it back
                    // to StartPoint.
                    transform.position -= new Vector3(0,20,0);
                    IsDeath = true;
                }


            }
        }
        // A prop can be eaten only when its lvl is at most this holder's Level; it changes the
        // face and sound but not the score.
        if(collision.gameObject.tag == "Prop"&&collision.gameObject.GetComponent<FoodProp>().lvl<= Level)
        {
            this.gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<Renderer>().sharedMaterial = this.gameObject.transform.GetChild(2).transform.GetChild(0).transform.GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[8];
            if (this.gameObject.name == "Player")
                this.gameObject.GetComponent<AudioSource>().Play();
            Invoke("Eat", 0.2f);
        }
    }

    /// <summary>
    /// Records the other holder as lastBlowPlayer, then knocks it back using this holder's x scale
    /// as the size.
    /// </summary>
    public void OnCollisionEnterPlayer(Collision collision)
    {
        lastBlowPlayer = collision.gameObject.GetComponent<BallHolderController>();

        OnHitPlayer(transform.localScale.x, collision.gameObject);
    }

    public static int IsCollision = 0;


    /// <summary>
    /// Sorts holders in descending order of GameScore, with null entries placed before any holder.
    /// </summary>
    public class ComparePersonByGameScore : IComparer<BallHolderController>
    {
        public int Compare(BallHolderController x, BallHolderController y)
        {
            if (x == null && y == null) return 0;
            // A null x counts as smaller, so nulls come first.
            if (x == null) return -1;
            if (y == null) return 1;

            if (x.GameScore < y.GameScore)
            {
                // xの方が小さい場合は1
                return 1;
            }
            else if (x.GameScore > y.GameScore)
            {
                // xの方が大きい場合は-1
                return -1;
            }
            else
            {
                // 同じ場合は0
                return 0;
            }
        }
    }

    /// <summary>
    /// Same ordering as ComparePersonByGameScore, but keyed on KillCountSum.
    /// </summary>
    public class ComparePersonByKillCount : IComparer<BallHolderController>
    {
        public int Compare(BallHolderController x, BallHolderController y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            if (x.KillCountSum < y.KillCountSum)
            {
                // xの方が小さい場合は1
                return 1;
            }
            else if (x.KillCountSum > y.KillCountSum)
            {
                // xの方が大きい場合は-1
                return -1;
            }
            else
            {
                // 同じ場合は0
                return 0;
            }
        }
    }

    /// <summary>
    /// The ground check runs first, so the move on the same tick sees the new isStanding.
    /// </summary>
    public void _FixedUpdate()
    {
        UpdateStatus();
        UpdatePosition();
    }

    /// <summary>
    /// Schedules a snowball of size 0.6 after 0.5 s.
    /// </summary>
    public void SetSnowBall()
    {
        MakeSnowBall(0.6f, 0.5f);
    }

    /// <summary>
    /// Puts the holder at the origin, turned 135° about y, at DefScale.
    /// </summary>
    public void initAttitude()
    {
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.Euler(0, 135, 0);
        transform.localScale = Vector3.one * DefScale;
    }

    #region stateMethod

    public bool CanShoot()
    {
        // Holding no ball counts as size 0.
        float holdSize = this.heldBall != null ? this.heldBall.Size : 0;

        return holdSize < 0.6f;
    }

    public void Shoot()
    {
        // The method goes on only when CanShoot is false, that is when the held ball is at least
        // 0.6; it then releases the ball and schedules another.
        if (CanShoot())
        {
            return;
        }

        ShootSnowBall();

        MakeSnowBall(0, 0.5f);
    }

    void Init()
    {
        isStanding = true;
        isDead = false;
        killCount = 0;
        this.Level = 1;
        GameScore = 0;
    }

    #endregion

    /// <summary>
    /// 立っているかどうか更新
    /// </summary>
    void UpdateStatus()
    {
        // The ray starts 0.1 above the pivot and reaches 0.2 down, so it finds FieldCollider
        // ground within 0.1 below the pivot.
        var currentState = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, 0.2f, onGroundConditionLayerMask);

        // True only on a change from not standing to standing, so OnLanding fires once per
        // landing.
        bool flag = (currentState ^ isStanding) && currentState;

        if (flag && OnLanding != null)
        {
            OnLanding();
        }

        isStanding = currentState;
    }

    /// <summary>
    /// 移動用
    /// </summary>
    void UpdatePosition()
    {
        if (isRescued)
        {
            return;
        }

        float speed = 2.0f;

        //移動量はすべて上方に流す
        Vector3 dir = input.Direction;

        // Squares each axis of the ground plane but keeps its sign, so 0.5 becomes 0.25 and -0.5
        // becomes -0.25, giving finer control near the centre of the stick.
        dir.x = Mathf.Abs(dir.x) * dir.x;
        dir.z = Mathf.Abs(dir.z) * dir.z;

        // With no input the walk animation is switched off and the holder stays put.
        if (dir.magnitude > 0f)
        {
            Vector3 targetDir = Vector3.Slerp(transform.forward, dir, RotateSensitivity);//進む方向を滑らかに変える
            Quaternion targetRotation = Quaternion.LookRotation(targetDir, Vector3.up);

            rigid.MoveRotation(targetRotation);//回転させるメソッド

            transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move",true);

            // Step = 2 × MoveSensitivity × direction × ((scale − 1) × 0.2 + 0.3). At scale 2 the
            // factor is 0.5; at scale 1 it is 0.3.
            rigid.MovePosition(rigid.position + speed * MoveSensitivity * targetDir  * ((transform.localScale.x-1) * 0.2f + 0.3f));//前進させるメソッド
        }
        else
        {
            transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move", false);
        }

    }

    /// <summary>
    /// Each call replaces the stored coroutine handle, so Back can stop only the latest one.
    /// </summary>
    void MakeSnowBall(float size = 0, float delayTime = 0.5f)
    {
        snowballMakingReserve = StartCoroutine(_MakeSnowBall(size, delayTime));
    }

    /// <summary>
    /// Waits the delay, then waits until the holder stands. It ends early if a ball is already held
    /// or the state is Title, SkinUI or SettingUI.
    /// </summary>
    IEnumerator _MakeSnowBall(float size, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        yield return new WaitUntil(() => isStanding);

        if (heldBall != null)
        {
            yield break;
        }

        if (SingletonMonoBehaviour<StateManager>.Instance.NowStateIs(StateManager.Title))
        {
            yield break;
        }

        if (SingletonMonoBehaviour<StateManager>.Instance.NowStateIs(StateManager.SkinUI))
        {
            yield break;
        }

        if (SingletonMonoBehaviour<StateManager>.Instance.NowStateIs(StateManager.SettingUI))
        {
            yield break;
        }
    }

    /// <summary>
    /// Releases the held ball forward under gravity and detaches it from this holder. Nothing
    /// happens during CountDown or when no ball is held.
    /// </summary>
    void ShootSnowBall()
    {
        if (SingletonMonoBehaviour<StateManager>.Instance.NowStateIs(StateManager.CountDown))
        {
            return;
        }

        if (this.heldBall == null)
        {
            return;
        }

        heldBall.AccelDirection = transform.forward.normalized;
        heldBall.GetComponent<Rigidbody>().useGravity = true;
        heldBall.SizeUpRatio = 0.3f;
        heldBall.HolderAnchor = null;
        heldBall = null;
    }

    /// <summary>
    /// Only the loss of the ball this holder holds counts; it then schedules a new one after 0.5 s.
    /// </summary>
    public void OnDestroyOwnsBall(SnowBall destroyedBall)
    {
        if (heldBall == null)
        {
            return;
        }

        if (heldBall != destroyedBall)
        {
            return;
        }

        heldBall = null;

        MakeSnowBall(0, 0.5f);
    }

    #region 外部干渉メソッド

    /// <summary>
    /// Applies the knockback as an acceleration, then raises OnJumping and plays a pooled blow
    /// effect on this transform. The striker is recorded for the kill-cam.
    /// </summary>
    public void OnHitBySnowBall(Vector3 shotDir, float snowballSize, BallHolderController blowPlayer)
    {
        rigid.AddForce(shotDir, ForceMode.Acceleration);
        OnJumping?.Invoke(shotDir);

        var blowEffect = SingletonMonoBehaviour<PoolManager>.Instance.blowEffectPool.Rent();
        blowEffect.Play(1.6f, SingletonMonoBehaviour<PoolManager>.Instance.blowEffectPool, transform); // blowEffect
        lastBlowPlayer = blowPlayer;
    }

    /// <summary>
    /// The inner call takes a GameObject, so it resolves to UnityEngine.Object.Destroy and removes
    /// the whole object.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
    }

    #endregion

    #region スノーボール命中時処理

    /// <summary>
    /// These methods let snowball code raise this holder's hit events.
    /// </summary>
    public void HitSnowballToSnowball()
    {
        if (OnHitSnowballToSnowball != null)
        {
            OnHitSnowballToSnowball();
        }
    }

    public void HitSnowballToEnemy()
    {
        if (OnHitSnowballToPlayer != null)
        {
            OnHitSnowballToPlayer();
        }
    }

    #endregion
    void Update()
    {
        // During an Infinite-mode respawn, the Player's overlay shows the seconds left, rounded
        // up: time 4.3 shows 5.
        if (IsDeath==true)
        {
            //カウントダウンの修正
            time -= Time.deltaTime;

            if (this.gameObject.name == "Player")
            {
                GameObject.Find("UI").transform.Find("IngameUI").transform.Find("bg").gameObject.SetActive(true);
                GameObject.Find("UI").transform.Find("IngameUI").transform.Find("bg").GetChild(0).gameObject.GetComponent<Text>().text = ((int)(time+1)).ToString();
            }

            if (time<=0)
            {
                // After the respawn, the timer is set to 10 for the save period. The holder comes
                // back at StartPoint with scale one rather than DefScale.
                time = 10;
                if (this.gameObject.name == "Player")
                {
                    GameObject.Find("UI").transform.Find("IngameUI").transform.Find("bg").gameObject.SetActive(false);
                }
                transform.position = StartPoint;
                transform.localScale = Vector3.one;
                IsDeath = false;
                save = true;
            }
        }

        // Counts down the protection period; it starts in the same frame as the respawn. When it
        // ends, the timer goes back to 5 for the next defeat.
        if(save==true)
        {
            //カウントダウンの修正
            time -= Time.deltaTime;

            if (time <= 0)
            {
                time = 5;
                save = false;
            }
        }
    }
}
