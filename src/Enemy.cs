/*
 * Drives one enemy: it moves in a straight line, may drop a coin, reacts when it hits the player
 * and removes itself once well off-screen. Start picks the skeleton from
 * GameController.EnemySelected, waits until the frame ends, and turns the object's z-rotation into
 * a unit direction that FixedUpdate multiplies by vel. A trigger tagged "eggdrop" may start the
 * egg animation, and the first Spine event after that spawns a coin. Player.OnHit is a static
 * event shared by every enemy, and each enemy filters for itself. The hit animation's Complete
 * callback then restores speed and sends the enemy away from the player.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum Size
    {
        Big,
        Small
    }
    
    private enum Animations
    {
        walk,
        egg,
        hit
    }
    
    /// <summary>
    /// Static, so one delegate serves every enemy; it gets the enemy's GameObject just before
    /// Update destroys it.
    /// </summary>
    public static Action<GameObject> OnOutOfScreen;

    public Transform dropPosition;

    public Size size;
    /// <summary>
    /// Holds the inspector speed taken in Start, because HitPlayer sets vel to 0 and
    /// OnAnimationComplete must restore it.
    /// </summary>
    private float originalVel;
    public float vel;
    public float chanceToDropEgg;
    private bool isDead;
    /// <summary>
    /// A unit direction vector, not degrees. FixedUpdate multiplies it by vel, and Flee overwrites
    /// it.
    /// </summary>
    private Vector2 angle;
    [HideInInspector] public int tier;
    /// <summary>
    /// Indexed by (int)GameController.EnemySelected, so the array order must match that enum's
    /// order.
    /// </summary>
    public SkeletonDataAsset[] enemiesAnimations;

    private SkeletonAnimation skeletonAnimation;
    private Rigidbody2D myRigidbody;
    private Transform myTransform;

    private void OnDestroy()
    {
        Player.OnHit -= HitPlayer;
        // skeletonAnimation is assigned only in Start, so it is still null if the object is
        // destroyed before Start runs.
        if (skeletonAnimation != null)
        {
            skeletonAnimation.state.Event -= HandleCustomEvent;
            skeletonAnimation.state.Complete -= OnAnimationComplete;
        }
    }
    
    private System.Collections.IEnumerator Start()
    {
        tier = LevelDesign.CurrentWaveTier;
        originalVel = vel;
        Player.OnHit += HitPlayer;

        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();

        ChangeSprite();
        // The rotation is read only once this frame ends, so any z-rotation set on the object
        // until then decides the direction.
        yield return new WaitForEndOfFrame();
        var eulerAngle = myTransform.localEulerAngles.z;
        // For example, z = 90 gives (cos 90°, sin 90°) = (0, 1), moving up, and z = 180 gives (-1,
        // 0), moving left.
        angle = new Vector2(Mathf.Cos(eulerAngle * Mathf.PI / 180f), Mathf.Sin(eulerAngle * Mathf.PI / 180f));
        // The rotation is cleared so the skeleton is not drawn tilted; the heading now lives only
        // in angle.
        myTransform.localEulerAngles = Vector3.zero;
        
        skeletonAnimation.skeleton.FlipX = angle.x < 0;
    }

    /// <summary>
    /// Any event fired on this animation state counts as the drop point. The handler unsubscribes
    /// itself, so one subscription yields at most one coin.
    /// </summary>
    private void HandleCustomEvent(TrackEntry trackEntry, Spine.Event e)
    {
        DropEgg();
        skeletonAnimation.state.Event -= HandleCustomEvent;
    }

    private void DropEgg()
    {
        SpawnController.SpawnCoin(dropPosition.position, GameController.EnemySelected);
    }

    private void FixedUpdate()
    {
        // The velocity is reapplied every physics step, so setting vel to 0 holds the enemy still
        // however it is pushed.
        myRigidbody.velocity = angle * vel;
    }

    private void Update()
    {
        // Viewport coordinates run from 0 to 1 across the visible screen.
        Vector3 pos = Camera.main.WorldToViewportPoint(myTransform.position);
        
        var position = myTransform.position;
        // z is kept equal to y, the same scheme Pet and Player use.
        position = new Vector3(position.x, position.y, myTransform.position.y);
        myTransform.position = position;

        // The margin is 0.3 of a screen beyond each edge. For example, pos.x = -0.31 removes the
        // enemy, and -0.29 keeps it.
        if (pos.x < -0.3f || pos.x > 1.3f || pos.y < -0.3f || pos.y > 1.3f)
        {
            // Escapes are counted only while the game runs, but the callback and the Destroy still
            // happen either way.
            if (GameController.IsGameRunning)
            {
                if (size == Size.Big)
                {
                    SaveController.EnemiesBigEscaped++;
                }
                else if (size == Size.Small)
                {
                    SaveController.EnemiesSmallEscaped++;
                }
            }
            
            if (OnOutOfScreen != null)
            {
                OnOutOfScreen(gameObject);
            }
            Destroy(gameObject);
        }
    }

    private void ChangeSprite()
    {
        skeletonAnimation.skeletonDataAsset = enemiesAnimations[(int) GameController.EnemySelected];
        skeletonAnimation.skeletonDataAsset.GetSkeletonData(true);
        skeletonAnimation.Initialize(false);
    }

    /// <summary>
    /// Flees from the player's position at the moment of the call.
    /// </summary>
    private void Flee()
    {
        Flee(Player.Instance.transform.position);
    }

    /// <summary>
    /// Turns the enemy to head directly away from position and disables its collider so it cannot
    /// strike again. For example, with the enemy at (2, 0) and position (0, 0), Atan2(0, 2) = 0, so
    /// angle becomes (1, 0) and the enemy moves right. The conversion to degrees and back to
    /// radians leaves the direction unchanged.
    /// </summary>
    public void Flee(Vector3 position)
    {
        GetComponent<Collider2D>().enabled = false;
        float angle = (Mathf.Atan2(myTransform.position.y - position.y,
            myTransform.position.x - position.x)) * 180 / Mathf.PI;
        this.angle = new Vector2(Mathf.Cos(angle * Mathf.PI / 180f),
            Mathf.Sin(angle * Mathf.PI / 180f));
        myTransform.localEulerAngles = Vector3.zero;
        
        skeletonAnimation.skeleton.FlipX = this.angle.x < 0;
    }

    /// <summary>
    /// Every living enemy receives each hit, so only the enemy passed in reacts.
    /// </summary>
    public void HitPlayer(Enemy enemy)
    {
        if (enemy == this)
        {
            vel = 0;
            isDead = true;
            
            // Dropping the egg handler means an egg animation cut short by the hit does not spawn
            // a coin.
            skeletonAnimation.state.Event -= HandleCustomEvent;
            skeletonAnimation.state.SetAnimation(0, Animations.hit.ToString(), false);
            // The hit animation does not loop, so Complete fires once, when it ends.
            skeletonAnimation.state.Complete += OnAnimationComplete;
            
            myRigidbody.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Unsubscribing at the end stops the looping walk's later completions from calling Flee again.
    /// </summary>
    private void OnAnimationComplete(TrackEntry trackEntry)
    {
        skeletonAnimation.state.SetAnimation(0, Animations.walk.ToString(), true);
        vel = originalVel;
        Flee();
        skeletonAnimation.state.Complete -= OnAnimationComplete;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "eggdrop")
        {
            // Random.Range(0, 1f) can return 0 through 1 inclusive. For example, with
            // chanceToDropEgg 0.5 and EggDropPercentage 0.4, the chance is 0.2.
            if (UnityEngine.Random.Range(0, 1f) < chanceToDropEgg * SaveController.EggDropPercentage)
            {
                if (GameController.IsGameRunning)
                {
                    skeletonAnimation.state.SetAnimation(0, Animations.egg.ToString(), false);
                    // The walk is queued with delay 0 so it resumes looping straight after the egg
                    // animation.
                    skeletonAnimation.state.AddAnimation(0, Animations.walk.ToString(), true, 0);
                    skeletonAnimation.state.Event += HandleCustomEvent;
                }
            }
        }
    }
}
