/*
 * Runs a computer-controlled character that each physics step picks a target and moves toward or
 * away from it. Targets come from growing sphere scans near the character. A stronger player
 * nearby is fled from first, then a tagged wall, and otherwise the character walks to a prop it
 * can eat or to a weaker player. Eating a prop adds to the character's score and may raise its
 * level and size. Separately, a random behaviour controller is created and handed this wrapper,
 * the character and the layer mask.
 */
using UnityEngine;
using PolyShared;
using DG.Tweening;

public class AIInputWrapper : ISnowBallInput
{
    /// <summary>
    /// The three targets are cleared when they go out of range or are eaten, and are looked up
    /// again while null.
    /// </summary>
    public GameObject Food;
    public GameObject Enemy;
    public GameObject Wall;

    Vector3 point;
    private float time = 0;
    public Vector3 Direction
    {
        get { return base.Direction; }
        set { base.Direction = value; }
    }

    private int layerMask;

    private AIControllerRandomWalk ai;

    private BallHolderController character;

    public enum AiType
    {
        Random, 
        Stay,
        RandomWalk,
        AttackPlayer
    }
    private void Start() {
        character = GetComponent<BallHolderController>();
        layerMask = LayerMask.GetMask("FieldCollider");
        ChangeAI();
    }
    /// <summary>
    /// Random turns into an int in Range(2, 4), which is 2 or 3 because the upper bound is
    /// exclusive. With the enum's order that gives RandomWalk or AttackPlayer, never Stay.
    /// </summary>
    public void ChangeAI(AiType type = AiType.Random)
    {
        if (type == AiType.Random)
            type = (AiType)Random.Range(2, 4);
            
        if (type == AiType.RandomWalk)
            ai = new AIControllerRandomWalk();
        else if (type == AiType.AttackPlayer)
            ai = new AIControllerAttackPlayer();
        else if (type == AiType.Stay)
            ai = new AIControllerStay();
        
        ai.Init(this, character, layerMask);
    }
/// <summary>
/// Move speed for fleeing a wall, chasing food and wandering. Fleeing an enemy uses 2 instead.
/// </summary>
float speed = 2.5f;
/// <summary>
/// Last heading, kept so the character keeps walking the same way when it has no target.
/// </summary>
Vector3 _forward = Vector3.forward;
    void FixedUpdate()
    {
       // All behaviour is paused unless the IngameUI child of the UI object is active. Both
       // objects are looked up by name on each step.
       if(GameObject.Find("UI").transform.Find("IngameUI").gameObject.activeSelf)
    {
        if (Enemy==null)
        {
           OnGetEnemy();
        }
        if (Food==null)
        {
            OnGetFood();
        }
        if (Wall==null)
        {
            OnGetWall();
        }
        if (Enemy!=null)
        {  
            if(Wall!=null)
            {
                // Adding the vector away from the enemy to the vector away from the wall gives a
                // point pushed away from both. For example, at (0,0,0) with the enemy at (1,0,0)
                // and the wall at (0,0,1), the point is (-1,0,-1).
                point = transform.position + (transform.position - Enemy.transform.position) + (transform.position - Wall.transform.position);
                gameObject.transform.LookAt(point);
                transform.position = Vector3.MoveTowards(transform.position, point, 2*Time.deltaTime);
                transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move",true); 
            }
            else
            {
                point =transform.position + ( transform.position - Enemy.transform.position );
                gameObject.transform.LookAt(point);
                transform.position = Vector3.MoveTowards(transform.position, point, 2*Time.deltaTime);
                transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move",true); 
            }
            // The enemy scan reaches radius 4, so the enemy is only dropped once it is more than 8
            // units away.
            if(Vector3.Distance(transform.position, Enemy.transform.position) > 8)
            {
                Enemy  = null;
            }
            _forward = point - transform.position;
        }
        else if(Wall!=null){
            point = transform.position + ( transform.position - Wall.transform.position );
            gameObject.transform.LookAt(point);
            transform.position = Vector3.MoveTowards(transform.position, point, speed*Time.deltaTime);
            transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move",true); 
            if(Vector3.Distance(transform.position, Wall.transform.position) > 8)
            {
                Wall  = null;
            }
            _forward = point - transform.position;
        }
        else if (Food!=null)
        {
            point = Food.transform.position;
            gameObject.transform.LookAt(point);
            transform.position = Vector3.MoveTowards(transform.position, point, speed*Time.deltaTime);
            transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move",true); 
            if(Vector3.Distance(transform.position, Food.transform.position) > 5f)
            {
                Food  = null;
            }
            else if(Vector3.Distance(transform.position, Food.transform.position) < (transform.position.y + 1) && Food.GetComponent<FoodProp>())
            {
                character.GameScore += Food.GetComponent<FoodProp>().lvl;
                // The score carries over past the threshold for the current level, and the level
                // is capped at 15. If the threshold at index Level-1 were 10 and the score reached
                // 12, the level would rise and the score would become 2.
                if (character.GameScore >= BallHolderController.ExpLevel[character.Level-1]&&character.Level<15) {
                    character.GameScore = character.GameScore - BallHolderController.ExpLevel[character.Level-1];
                    character.Level++;
                    // The character grows by 0.3 over 0.3 seconds. When the tween ends, it is
                    // nudged up by 0.01.
                    gameObject.transform.DOScale(gameObject.transform.localScale.x + 0.3f, 0.3f).SetEase(Ease.OutBack).OnComplete(()=>{gameObject.transform.position += new Vector3(0,0.01f,0);});
                }
                gameObject.transform.GetChild(2).transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Renderer>().sharedMaterial = gameObject.transform.GetChild(2).transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<ExampleSwapMaterials>().materials[8];
                Destroy(Food.gameObject);
                Food = null;
            }
            _forward = point - transform.position;
        }
        if (Food==null&&Enemy==null&&Wall==null)
        {
            transform.position = Vector3.MoveTowards(transform.position, transform.position + _forward, speed*Time.deltaTime); 
            transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Move",true); 
        }
        // LookAt can tilt the body toward points above or below it, so only the yaw is kept.
        transform.localEulerAngles = new Vector3(0,(transform.localEulerAngles.y),0);
    }
    }
    /// <summary>
    /// The scan grows from radius 1 to 3 and takes the first Prop whose level does not exceed the
    /// character's. Every Prop it scans is made solid by clearing its trigger flag.
    /// </summary>
    void OnGetFood()
    {
        int radius = 1;
        Food = null;
        while (radius<4)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
            if (colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if(colliders[i].tag.Equals("Prop"))
                    {
                        if(colliders[i].gameObject.GetComponent<Collider>().isTrigger)
                        {
                            colliders[i].gameObject.GetComponent<Collider>().isTrigger = false;
                        }
                        if(colliders[i].gameObject.GetComponent<FoodProp>().lvl <= character.Level && Food==null)
                        {
                         Food = colliders[i].gameObject;
                         return;
                        }
                    }
                }
            }
            if (Food==null)
            {
                radius++;
            }
        }
    }
    /// <summary>
    /// The scan grows from radius 1 to 4 and stops at the first collider tagged Qiang.
    /// </summary>
    void OnGetWall()
    {
        int radius = 1;
        Wall = null;
        while (radius<5)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
            if (colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if(colliders[i].tag.Equals("Qiang"))
                    {
                        Wall = colliders[i].gameObject;
                        return; 
                    }
                }
            }
            if (Wall==null)
            {
                radius++;
            }
        }
    }
    /// <summary>
    /// The scan grows from radius 1 to 4. A weaker player that is not marked save is stored as Food
    /// and scanning goes on. The first stronger player found becomes the Enemy and ends the search.
    /// A player of equal level is ignored.
    /// </summary>
    void OnGetEnemy()
    {
        int radius = 1;
        Enemy = null;
        while (radius<5)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
            if (colliders.Length > 0)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if(colliders[i].tag.Equals("Player"))
                    {
                       if(colliders[i].gameObject.GetComponent<BallHolderController>().Level < character.Level && !colliders[i].gameObject.GetComponent<BallHolderController>().save)
                       {
                            Food = colliders[i].gameObject;
                       }
                       else if(colliders[i].gameObject.GetComponent<BallHolderController>().Level > character.Level)
                       {
                           Enemy = colliders[i].gameObject;
                           return; 
                       } 
                    }
                }
            }
            if (Enemy==null)
            {
                radius++;
            }
        }
    }
}
