/*
 * Controls the player character through loading, the intro or tutorial, movement and death. Start
 * waits until the frame ends, loads the skeleton for GameController.CharacterSelected, and
 * subscribes to the game-flow events. OnGameStarting either plays the intro and adds joystick
 * listeners when it ends, or in the tutorial adds them once the joystick first shows or the
 * pointer is first released. The joystick sets velocity directly. A release while the joystick is
 * hidden sets a waypoint that Update steers toward. Touching an enemy raises OnHit then OnDead,
 * plays die then a looping die2, and reports each die2 loop through OnLoopCrying.
 */
using System;
using System.Collections.Generic;
using Garletra.Utils;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Player : MonoBehaviour
{
    private enum Animations
    {
        intro,
        idle,
        die,
        die2,
        run
    }
    
    public static Action<int> OnLoopCrying;
    public static Action OnFinishIntro;
    public static Action OnLoadingComplete;
    public static Action OnArrivedAtLocationTutorial;
    public static Action OnDead;
    /// <summary>
    /// Gets the Enemy that was touched; Enemy and Fairy subscribe and react to it.
    /// </summary>
    public static Action<Enemy> OnHit;
    private static Player instance = null;
    public SkeletonDataAsset[] charactersAnimations;
    public float vel = 2;
    /// <summary>
    /// When true, joystick force is ignored and the player always moves at full Velocity.
    /// </summary>
    public bool alwaysFullVel = true;
    /// <summary>
    /// Speed bonus of a Twitter pet in the scene, taken in Start; 0 without one.
    /// </summary>
    private float twitterVel = 0f;

    public float Velocity => vel + twitterVel;

    private bool isLoading;
    /// <summary>
    /// Reads through Instance, so the scene is searched for a Player whenever none is cached.
    /// </summary>
    public static bool IsLoading => Instance.isLoading;

    public static Player Instance
    {
        get
        {
            // Unity's == treats a destroyed Player as null, so the lookup runs again after the
            // instance is destroyed.
            if (instance == null)
            {
                instance = FindObjectOfType<Player>();
            }
            return instance;
        }
    }

    private Animations currentAnimation = Animations.idle;
    
    private SkeletonAnimation skeletonAnimation;

    private Transform myTransform;
    private Rigidbody2D myRigidbody;
    /// <summary>
    /// Vector3.zero means no waypoint, so a tap that maps exactly to the world origin is ignored.
    /// </summary>
    private Vector3 waypoint;
    
    /// <summary>
    /// Both timers are static totals, reset in Start and added to each frame of joystick or
    /// waypoint movement.
    /// </summary>
    public static float TimeOnJoystick { get; private set; }
    public static float TimeOnTap { get; private set; }

    private void OnDestroy()
    {
        RemoveListeners();

        GameController.OnGameOver -= OnGameOver;
        GameController.OnGameStarting -= OnGameStarting;
        GameController.OnGameStarted -= OnGameStarted;
        TutorialController.OnComplete -= TutorialCompleted;
        if (skeletonAnimation != null)
        {
            skeletonAnimation.state.Complete -= OnAnimationComplete;
            skeletonAnimation.state.Event -= PlayCustomSound;
        }
    }

    private System.Collections.IEnumerator Start()
    {
        TimeOnJoystick = 0;
        TimeOnTap = 0;
        
        isLoading = true;
        // isLoading stays true from here until LoadSkeletonData runs after this wait.
        yield return new WaitForEndOfFrame();
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        LoadSkeletonData();
        waypoint = Vector3.zero;
        myTransform = GetComponent<Transform>();
        myRigidbody = GetComponent<Rigidbody2D>();
        Twitter twitter = FindObjectOfType<Twitter>();
        if (twitter != null)
        {
            twitterVel = twitter.bonusVel;
        }
        // These subscriptions happen only after the wait, so game events raised earlier do not
        // reach this player.
        GameController.OnGameOver += OnGameOver;
        GameController.OnGameStarting += OnGameStarting;
    } 

    private void Update()
    {
        if (waypoint != Vector3.zero)
        {
            var angle = Mathf.Atan2(waypoint.y - myTransform.position.y, waypoint.x - myTransform.position.x);
            var vector = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            myRigidbody.velocity = vector * Velocity;

            TimeOnTap += Time.deltaTime;
            AnimateMovement();
            // Vector2 drops z, so only x and y must come within 0.05 units of the waypoint.
            if (Vector2.Distance(myTransform.position, waypoint) < 0.05f)
            {
                StopWaypoint();
            }
        }
    }

    void PlayCustomSound(TrackEntry trackEntry, Spine.Event e)
    {
        // The taunt plays only for events on track 0, and only when the Knight is selected.
        if (trackEntry.trackIndex == 0 && GameController.CharacterSelected == CharacterEnemyShop.Characters.Knight)
        {
            SoundController.PlaySound(SoundFX.KnightTaunt);
        }
    }

    void PlaySound()
    {
        if (GameController.CharacterSelected == CharacterEnemyShop.Characters.Princess)
        {
            SoundController.PlaySound(SoundFX.PrincessKiss);
        }
        else if (GameController.CharacterSelected == CharacterEnemyShop.Characters.Yeti)
        {
            SoundController.PlaySound(SoundFX.YetiCry);
        }
    }

    private void AddListeners()
    {
        Joystick.OnReleased += SetWaypoint;
        Joystick.OnActive += JoystickMoved;
        Joystick.OnStopped += JoystickStopped;
        Joystick.OnEnabled += JoystickEnabled;
    }

    private void RemoveListeners()
    {
        Joystick.OnReleased -= SetWaypoint;
        Joystick.OnActive -= JoystickMoved;
        Joystick.OnStopped -= JoystickStopped;
        Joystick.OnEnabled -= JoystickEnabled;
    }

    private void OnGameStarting()
    {
        vel = LevelDesign.PlayerVel;
        
        if (!GameController.RunTutorial)
        {
            PlaySound();
            currentAnimation = Animations.intro;
            var track = skeletonAnimation.AnimationState.SetAnimation(0, currentAnimation.ToString(), false);
            StartCoroutine(WaitIntroToComplete(track));
            skeletonAnimation.AnimationState.Event += PlayCustomSound;
        }
        else
        {
            // In the tutorial, listeners are added by whichever comes first: the joystick being
            // shown, or the first release. Each path also stops the other.
            GameController.OnGameStarted += OnGameStarted;
            Joystick.OnReleased += EnableListenersTutorial;
            StartCoroutine(AddListenersOnJoystickActive());
            TutorialController.OnComplete += TutorialCompleted;
        }
    }

    private void EnableListenersTutorial(Vector3 pos)
    {
        // Runs once. Listeners are added only once this frame ends, in ActivateJoystickWithDelay.
        Joystick.OnReleased -= EnableListenersTutorial;
        StartCoroutine(ActivateJoystickWithDelay());
    }

    System.Collections.IEnumerator AddListenersOnJoystickActive()
    {
        while (!Joystick.IsEnabled)
        {
            yield return null;
        }
        
        Joystick.OnReleased -= EnableListenersTutorial;
        // Stops any pending ActivateJoystickWithDelay so AddListeners does not subscribe twice.
        // The calls after it still run because no yield follows.
        StopAllCoroutines();
        AddListeners();
    }

    System.Collections.IEnumerator ActivateJoystickWithDelay()
    {
        yield return new WaitForEndOfFrame();
        // Likewise ends the waiting AddListenersOnJoystickActive loop before subscribing.
        StopAllCoroutines();
        AddListeners();
    }

    void TutorialCompleted()
    {
        StopWaypoint();
        // Removing the listeners first means WaitIntroToComplete can add them again without
        // doubling the subscriptions.
        RemoveListeners();
        
        PlaySound();
        currentAnimation = Animations.intro;
        var track = skeletonAnimation.AnimationState.SetAnimation(0, currentAnimation.ToString(), false);
        StartCoroutine(WaitIntroToComplete(track));
        skeletonAnimation.AnimationState.Event += PlayCustomSound;
    }

    private System.Collections.IEnumerator WaitIntroToComplete(TrackEntry trackEntry)
    {
        // PlayCustomSound stays attached only while the intro plays.
        yield return new WaitForSpineAnimationComplete(trackEntry);
        skeletonAnimation.AnimationState.Event -= PlayCustomSound;

        if (OnFinishIntro != null)
        {
            OnFinishIntro();
        }
        AddListeners();
    }

    private void OnGameStarted()
    {
    }

    private void LoadSkeletonData()
    {
        // Indexed by (int)GameController.CharacterSelected, so the array order must match that
        // enum's order.
        skeletonAnimation.skeletonDataAsset = charactersAnimations[(int) GameController.CharacterSelected];
        skeletonAnimation.skeletonDataAsset.GetSkeletonData(false);

        skeletonAnimation.Initialize(false);

        currentAnimation = Animations.idle;
        skeletonAnimation.AnimationState.SetAnimation(0, currentAnimation.ToString(), true);

        // OnLoadingComplete fires synchronously, after the idle animation is already set.
        isLoading = false;
        if (OnLoadingComplete != null)
        {
            OnLoadingComplete();
        }
    }

    public void SetWaypoint(Vector3 wp)
    {
        // Joystick raises OnReleased before Hide, so the release that ends a drag arrives here
        // while IsEnabled is still true and is ignored. Only a tap shorter than the joystick's
        // delay sets a waypoint.
        if (!Joystick.IsEnabled)
        {
            // z comes from the screen point's z of 0, and the distance check in Update ignores z.
            waypoint = Camera.main.ScreenToWorldPoint(wp);
        }
    }

    private void StopWaypoint()
    {
        // Vector2.zero converts to Vector3.zero, the "no waypoint" marker.
        waypoint = Vector2.zero;
        myRigidbody.velocity = Vector2.zero;
        currentAnimation = Animations.idle;
        skeletonAnimation.AnimationState.SetAnimation(0, currentAnimation.ToString(), true);
    }

    private void JoystickMoved(JoystickEvent e)
    {
        TimeOnJoystick += Time.deltaTime;
        // axis has unit length. For example, with Velocity 3, force 0.5 and alwaysFullVel false,
        // the speed becomes 1.5.
        myRigidbody.velocity = e.axis * Velocity;
        if (!alwaysFullVel)
        {
            myRigidbody.velocity *= e.force;
        }

        AnimateMovement();
    }

    private void AnimateMovement()
    {
        var position = myTransform.position;
        position = new Vector3(position.x, position.y, myTransform.position.y);
        myTransform.position = position;

        // x / |x| is -1 only when x is negative. At x = 0 it gives NaN, which never equals -1, so
        // the player faces right.
        var flip = myRigidbody.velocity.x / Mathf.Abs(myRigidbody.velocity.x) == -1;    
        skeletonAnimation.skeleton.FlipX = flip;
        
        // The run animation is set only on entering the run state, so it is not restarted every
        // frame.
        if (myRigidbody.velocity != Vector2.zero && currentAnimation != Animations.run)
        {
            currentAnimation = Animations.run;
            skeletonAnimation.AnimationState.SetAnimation(0, currentAnimation.ToString(), true);
        }
    }

    private void JoystickEnabled()
    {
        // Clears any waypoint once the joystick shows, so the joystick alone steers.
        waypoint = Vector3.zero;
    }

    private void JoystickStopped()
    {
        myRigidbody.velocity = Vector2.zero;
        if (currentAnimation != Animations.idle)
        {
            currentAnimation = Animations.idle;
            skeletonAnimation.AnimationState.SetAnimation(0, currentAnimation.ToString(), true);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            SoundController.PlaySound(SoundFX.Hit);
            if (SaveController.VibrateEnabled)
            {
                Handheld.Vibrate();
            }

            if (OnHit != null)
            {
                OnHit(col.gameObject.GetComponent<Enemy>());
            }

            // OnHit is raised before OnDead, so enemies react before death listeners run.
            if (OnDead != null)
            {
                OnDead();
            }
            
            currentAnimation = Animations.die;
            // The count restarts at each death, and Complete then fires at the end of each die2
            // loop.
            deathAnimationLoopCount = 0;
            skeletonAnimation.state.SetAnimation(0, Animations.die.ToString(), false);
            skeletonAnimation.state.AddAnimation(0, Animations.die2.ToString(), true, 0);
            skeletonAnimation.state.Complete += OnAnimationComplete;
            
            waypoint = Vector3.zero;
            
            // Every Collider2D on the player is disabled, so no further hits or pickups register.
            foreach (Collider2D col_ in GetComponents<Collider2D>())
            {
                col_.enabled = false;
            }
        }
        // A "Limit" collision ends only waypoint travel; joystick movement is not stopped here.
        if (col.gameObject.tag == "Limit")
        {
            if (waypoint != Vector3.zero)
            {
                StopWaypoint();
            }
        }
    }

    private int deathAnimationLoopCount;
    private void OnAnimationComplete(TrackEntry trackEntry)
    {
        // Completions count only when the current animation is die2, so the single die pass is not
        // reported.
        if (skeletonAnimation.AnimationName == Animations.die2.ToString())
        {
            deathAnimationLoopCount++;
            if (OnLoopCrying != null)
            {
                OnLoopCrying(deathAnimationLoopCount);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Coin")
        {
            col.gameObject.GetComponent<Coin>().Collect();
        }
        if (col.gameObject.tag == "Tutorial")
        {
            if (OnArrivedAtLocationTutorial != null)
            {
                OnArrivedAtLocationTutorial();   
            }
        }
    }

    private void OnGameOver()
    {
        Inactive();
    }

    public void Inactive()
    {
        myRigidbody.velocity = Vector2.zero;
        // Disables only the BoxCollider2D and removes the joystick listeners, so later input stops
        // moving the player.
        GetComponent<BoxCollider2D>().enabled = false;
        waypoint = Vector2.zero;

        RemoveListeners();
    }
}
