/*
 * Visual body of a ball holder that tints its body material and keeps wheel trails from a shared
 * pool, one at each anchor point. SetColor rents the first set of trails. RegisterController
 * parents the model under a controller and wires its events: jumping and death cast off the
 * current trails and rent new ones, landing sets every trail's time to 5, and killing a player
 * rescales trail width by the controller's x scale. All of these handlers are removed when the
 * model's GameObject is destroyed.
 */
using System.Collections.Generic;
using HyperCasual;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class Model : MonoBehaviour
{
    [SerializeField]
    private List<Transform> trailAnchors;
    [SerializeField]
    private int bodyMaterialIndex;
    [SerializeField]
    private float trailWidth = 0.1f;
    BallHolderController controller;
    List<TrailForPool> trails = new List<TrailForPool>();
    

    public void SetColor(Color color)
    {
        // Objects tagged Player keep their material color, and GetColor returns white for them.
        if (gameObject.tag != "Player")
            GetComponent<Renderer>().materials[bodyMaterialIndex].color = color;

        foreach (var anchor in trailAnchors)
        {
            // Each anchor gets its own trail rented from the shared pool, and the trail is kept in
            // trails so later events can reach it.
            var trail = SingletonMonoBehaviour<PoolManager>.Instance.wheelTrailPool.Rent();
            trail.transform.position = anchor.position;
            trail.startWidth = trailWidth;
            trail.Init(0, anchor, SingletonMonoBehaviour<PoolManager>.Instance.wheelTrailPool);
            trails.Add(trail);
        }
    }
    public UnityEngine.Color GetColor()
    {
        if (gameObject.tag != "Player")
            return GetComponent<Renderer>().materials[bodyMaterialIndex].color;
        return Color.white;
    }

    public void RegisterController(BallHolderController controller)
    {
        this.controller = controller;
        transform.SetParent(controller.transform, false);
        controller.OnJumping += CastOffTrail;
        controller.OnLanding += ReactivateTrail;
        // Every handler is removed on destroy, so a replaced model no longer acts for the controller.
        System.Action onDead = () => { CastOffTrail(Vector3.zero); };
        // Declared before the destroy handler so that lambda captures the variable; by the time
        // destruction runs it holds the handler assigned below.
        System.Action<int> onKillPlayer = null;
        controller.OnDead += onDead;
        this.gameObject.OnDestroyAsObservable().Subscribe(_ =>
        {
            controller.OnJumping -= CastOffTrail;
            controller.OnLanding -= ReactivateTrail;
            controller.OnDead -= onDead;
            controller.OnKillPlayer -= onKillPlayer;
        });
        controller.OnKillPlayer += onKillPlayer = (_) =>
        {
            foreach (var trail in trails)
            {
                // Width follows the controller's scale; for example, a trailWidth of 0.1 and an x
                // scale of 2 give 0.2.
                trail.startWidth = trailWidth * controller.transform.localScale.x;
            }
        };
    }

    private void CastOffTrail(Vector3 blowDir)
    {

        foreach (var trail in trails)
        {
            // Every current trail is handed off with CastOffTrail(6f) before the list is emptied
            // and refilled with fresh trails.
            trail.CastOffTrail(6f);
        }
        trails.Clear();
        foreach (var anchor in trailAnchors)
        {
            var trail = SingletonMonoBehaviour<PoolManager>.Instance.wheelTrailPool.Rent();
            trail.transform.position = anchor.position;
            trail.Init(0, anchor, SingletonMonoBehaviour<PoolManager>.Instance.wheelTrailPool);
            // Without a registered controller the width is 1, not trailWidth.
            trail.startWidth = controller != null ? trailWidth * controller.transform.localScale.x : 1f;
            trails.Add(trail);
        }

    }
    private void ReactivateTrail()
    {
        foreach (var trail in trails)
        {
            trail.time = 5;
        }
    }
}
