/*
 * Runs one round of play through static state and static events that other components subscribe
 * to. A tap on empty screen, while no round, shop or menu is active, sets the starting flag and
 * shows the joystick. It also listens for the player's intro end and for the timer animator's
 * completion. The "HUD Timer Show" completion calls StartGame, which hooks Player.OnDead, records
 * the plays and raises OnGameStarted, while the intro end switches the state to running. While
 * running, Update adds frame time to the clock and raises OnChangedTier on each wave tier change,
 * and a player death calls GameOver, which keeps a better high score, saves and logs the run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using Garletra.Firebase.Analytics;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Every one of these events is checked for null before it is raised, so an event with no
    /// subscribers is skipped.
    /// </summary>
    public static Action OnGameStarting;
    public static Action OnGameStarted;
    public static Action OnGameOver;
    public static Action OnGameRestart;
    public static Action OnCharacterSelected;
    public static Action OnEnemySelected;
    public static Action OnCoinUpdated;
    public static Action OnChangedTier;

    /// <summary>
    /// Turned on when a tap starts the round and turned off in GameOver.
    /// </summary>
    public GameObject joystick;
    /// <summary>
    /// Turned on at the tap that starts the round and turned off again at the top of StartGame,
    /// including on the tutorial path.
    /// </summary>
    public GameObject lockInteraction;
    /// <summary>
    /// Its completion event is subscribed at the tap, and the handler reacts only to the "HUD Timer
    /// Show" animation.
    /// </summary>
    public Garletra.Utils.AnimatorEvents m_TimerAnimatorEvent;
    /// <summary>
    /// Seconds of running play with the joystick enabled before the saved joystick hint flag is
    /// cleared for good.
    /// </summary>
    public float timeToHideJoystickHint = 3;

    /// <summary>
    /// Set in GameOver and cleared only in Start, so after a game over this instance ignores
    /// further start taps and stops the clock.
    /// </summary>
    public static bool isGameOver;

    /// <summary>
    /// isGameStarting holds from the tap until the player's intro finishes, and isGameRunning holds
    /// from then until GameOver.
    /// </summary>
    static bool isGameRunning;
    static bool isGameStarting;
    /// <summary>
    /// Reset at the tap and again in StartGame, and it grows only while running and not over, so
    /// the clock excludes the intro.
    /// </summary>
    static float gameTime;
    static float joystickTime;
    /// <summary>
    /// Read from the save in Awake and cleared when the tutorial completes; while it is set,
    /// StartGame stops after unlocking interaction.
    /// </summary>
    static bool runTutorial;
    /// <summary>
    /// Counts game overs and, being static, keeps its value when this component is destroyed and
    /// recreated.
    /// </summary>
    static int gamesPlayedSession;
    /// <summary>
    /// Last wave tier that was logged, reset to 0 in Start.
    /// </summary>
    static int currentTier;

    /// <summary>
    /// Counts the starting phase as running, so callers see a round in progress from the tap on.
    /// </summary>
    public static bool IsGameRunning {get{ return isGameRunning || isGameStarting;}}
    public static float GameTime { get { return gameTime; } }
    /// <summary>
    /// The balance lives in SaveController, and every write raises OnCoinUpdated so listeners such
    /// as the HUD label refresh.
    /// </summary>
    public static int Coins
    {
        get
        {
            return SaveController.Coins;
        }
        set
        {
            SaveController.Coins = value;
            if(OnCoinUpdated != null)
            {
                OnCoinUpdated();
            }
        }
    }
    public static bool RunTutorial { get { return runTutorial; } }
    public static int GamesPlayedOnSession { get { return gamesPlayedSession; } }
    /// <summary>
    /// Reset in Start and reported in the level_end event as eggs_collected.
    /// </summary>
    public static int CoinsThisRun { get; set; }

    /// <summary>
    /// Start replaces this default with the saved selection.
    /// </summary>
    static CharacterEnemyShop.Characters characterSelected = CharacterEnemyShop.Characters.Farmer;
    /// <summary>
    /// A stored Random means "random": the getter picks a random unlocked character once and keeps it
    /// for the rest of the session.
    /// </summary>
    public static CharacterEnemyShop.Characters CharacterSelected
    {
        get
        {
            if(characterSelected == CharacterEnemyShop.Characters.Random)
            {
                CharacterEnemyShop.Characters character;
                do
                {
                    // Random.Range with int bounds excludes the upper bound, so this covers every
                    // enum value only if the enum values are 0..Count-1 with no gaps. The loop
                    // never ends if no non-Random character is unlocked.
                    character = (CharacterEnemyShop.Characters)UnityEngine.Random.Range(0, Enum.GetValues(typeof(CharacterEnemyShop.Characters)).Length);
                }
                while (character == CharacterEnemyShop.Characters.Random || !SaveController.IsCharacterUnlocked(character.ToString()));
                characterSelected = character;
            }
            return characterSelected;
        }
        set
        {
            // Picks the random character at assignment time, so listeners of OnCharacterSelected
            // see a concrete character, never Random.
            if(value == CharacterEnemyShop.Characters.Random)
            {
                CharacterEnemyShop.Characters character;
                do
                {
                    character = (CharacterEnemyShop.Characters)UnityEngine.Random.Range(0, Enum.GetValues(typeof(CharacterEnemyShop.Characters)).Length);
                }
                while (character == CharacterEnemyShop.Characters.Random || !SaveController.IsCharacterUnlocked(character.ToString()));
                characterSelected = character;
            }
            else {
                characterSelected = value;
            }
            if(OnCharacterSelected != null)
            {
                OnCharacterSelected();
            }
        }
    }
    /// <summary>
    /// The setter resolves Random the same way as CharacterSelected, checking the unlock key by
    /// enemy name, but the getter returns the stored value unchanged.
    /// </summary>
    static CharacterEnemyShop.Enemy enemySelected = CharacterEnemyShop.Enemy.Chicken;
    public static CharacterEnemyShop.Enemy EnemySelected
    {
        get
        {
            return enemySelected;
        }
        set
        {
            if (value == CharacterEnemyShop.Enemy.Random)
            {
                CharacterEnemyShop.Enemy character;
                do
                {
                    character = (CharacterEnemyShop.Enemy)UnityEngine.Random.Range(0, Enum.GetValues(typeof(CharacterEnemyShop.Enemy)).Length);
                }
                while (character == CharacterEnemyShop.Enemy.Random || !SaveController.IsCharacterUnlocked(character.ToString()));
                enemySelected = character;
            }
            else {
                enemySelected = value;
            }
            if (OnEnemySelected != null)
            {
                OnEnemySelected();
            }
        }
    }

    /// <summary>
    /// Removes the handlers this instance added to other classes' static events, which would
    /// otherwise keep calling a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        Player.OnDead -= GameOver;
        Player.OnFinishIntro -= PlayerFinishedIntro;
        TutorialController.OnComplete -= TutorialCompleted;
    }

    /// <summary>
    /// Reads the tutorial flag in Awake, ahead of Start, which relies on it to subscribe to
    /// tutorial completion.
    /// </summary>
    void Awake()
    {
        runTutorial = SaveController.RunTutorial;
    }

    // Use this for initialization
    void Start() {
        CoinsThisRun = 0;
        currentTier = 0;
        isGameRunning = false;
        isGameOver = false;
        CharacterSelected = SaveController.CharacterSelected;
        EnemySelected = SaveController.EnemySelected;
        PlayMusic();
        Coins = SaveController.Coins;

        if(RunTutorial)
        {
            // The tutorial's completion later calls StartGame in place of the normal start.
            TutorialController.OnComplete += TutorialCompleted;
        }
    }
	
	/// <summary>
	/// Does nothing while the player is loading, so no tap can start a round and the clock does not
	/// advance.
	/// </summary>
	void Update () {
        if (Player.IsLoading)
        {
            return;
        }
        // Starts a round only when no round is starting, running or over, neither the shop nor the
        // menu is open, the primary button or touch went down this frame, and the press did not
        // land on a UI element.
        if (!(isGameRunning || isGameOver || isGameStarting || ShopController.IsOpened || MenuController.IsMenuOpened) && Input.GetMouseButtonDown(0) && !IsPointerOverUIObject())
        {
            isGameStarting = true;
            lockInteraction.SetActive(true);
            joystick.SetActive(true);
            joystickTime = 0;
            gameTime = 0;
            // The handler removes itself, so each start adds exactly one subscription.
            Player.OnFinishIntro += PlayerFinishedIntro;
            if (OnGameStarting != null)
            {
                OnGameStarting();
            }
            // Removed again once "HUD Timer Show" completes, so one start calls StartGame once
            // through this path.
            m_TimerAnimatorEvent.OnComplete += OnTimerAnimationComplete;
            FirebaseAnalyticsHelper.EventCustom("menu_play");
            FirebaseAnalyticsHelper.EventSelectContent("menu", "play");
        }

        if (isGameRunning && !isGameOver)
        {
            gameTime += Time.deltaTime;
            // A negative tier is ignored. StartGame already logs wave 0 and currentTier starts at
            // 0, so tier 0 is not logged twice; a change from 0 to 1 logs wave_1_started, a
            // level-up of 1 and raises OnChangedTier.
            int _wave = LevelDesign.CurrentWaveTier;
            if(_wave >= 0)
            {
                if(currentTier != _wave)
                {
                    currentTier = _wave;
                    FirebaseAnalyticsHelper.EventCustom(string.Format("wave_{0}_started", currentTier));
                    FirebaseAnalyticsHelper.EventLevelUp(currentTier);
                    if (OnChangedTier != null)
                        OnChangedTier();
                }
            }
            // Time counts only while the hint is still due and the joystick is enabled; with the
            // default of 3, after 3 such seconds the flag is cleared and later frames skip this
            // block.
            if (SaveController.ShowJoystickHint && Joystick.IsEnabled)
            {
                joystickTime += Time.deltaTime;
                if(joystickTime >= timeToHideJoystickHint)
                {
                    SaveController.ShowJoystickHint = false;
                }
            }
        }


        // Pressing D removes every stored PlayerPrefs key, which takes coins, unlocks, selections
        // and the high score back to their defaults.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
            Debug.Log("DELETE ALL");
        }
    }

    /// <summary>
    /// Raycasts everything under the mouse position through the current EventSystem, and any hit
    /// counts as being over UI.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        UnityEngine.EventSystems.PointerEventData _eventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        _eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<UnityEngine.EventSystems.RaycastResult> _results = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(_eventData, _results);
        return _results.Count > 0;
    }

    /// <summary>
    /// The flag is cleared before calling StartGame so that StartGame no longer returns early.
    /// </summary>
    void TutorialCompleted()
    {
        runTutorial = false;
        StartGame();
    }

    /// <summary>
    /// Reads the resolved selection; any character outside the four groups gets Music.None.
    /// </summary>
    void PlayMusic()
    {
        Music _music = Music.None;
        if (CharacterSelected == CharacterEnemyShop.Characters.Farmer || CharacterSelected == CharacterEnemyShop.Characters.Leprechaun)
        {
            _music = Music.Farm;
        }
        else if(CharacterSelected == CharacterEnemyShop.Characters.Plumber
            || CharacterSelected == CharacterEnemyShop.Characters.Princess
            || CharacterSelected == CharacterEnemyShop.Characters.Knight)
        {
            _music = Music.Castle;
        }
        else if(CharacterSelected == CharacterEnemyShop.Characters.Skimo
            || CharacterSelected == CharacterEnemyShop.Characters.Yeti
            || CharacterSelected == CharacterEnemyShop.Characters.Viking)
        {
            _music = Music.Ice;
        }
        else if(CharacterSelected == CharacterEnemyShop.Characters.FireElemental
            || CharacterSelected == CharacterEnemyShop.Characters.Demon)
        {
            _music = Music.Hell;
        }
        SoundController.PlayMusic(_music);
    }

    /// <summary>
    /// Played when the intro ends; any enemy outside this list gets EnemiesSound.None.
    /// </summary>
    void PlayEnemySound()
    {
        EnemiesSound _enemySound = EnemiesSound.None;
        if(EnemySelected == CharacterEnemyShop.Enemy.Chicken)
        {
            _enemySound = EnemiesSound.Chicken;
        }
        else if (EnemySelected == CharacterEnemyShop.Enemy.CreepyBuster)
        {
            _enemySound = EnemiesSound.CreepyBuster;
        }
        else if (EnemySelected == CharacterEnemyShop.Enemy.Dragon)
        {
            _enemySound = EnemiesSound.Dragon;
        }
        else if (EnemySelected == CharacterEnemyShop.Enemy.Gargoyle)
        {
            _enemySound = EnemiesSound.Gargoyle;
        }
        else if (EnemySelected == CharacterEnemyShop.Enemy.Bat)
        {
            _enemySound = EnemiesSound.Bat;
        }
        SoundController.PlayEnemiesSound(_enemySound);
    }

    /// <summary>
    /// Removes itself first, then marks the round as running, which starts the clock in Update.
    /// </summary>
    void PlayerFinishedIntro()
    {
        Player.OnFinishIntro -= PlayerFinishedIntro;
        isGameStarting = false;
        isGameRunning = true;
        PlayEnemySound();
    }

    void OnTimerAnimationComplete(string animationName)
    {
        // Other animation names are ignored and leave the subscription in place.
        if(animationName == "HUD Timer Show")
        {
            StartGame();
            m_TimerAnimatorEvent.OnComplete -= OnTimerAnimationComplete;
        }
    }

    /// <summary>
    /// Called by the timer completion and by tutorial completion; during the tutorial the first
    /// call only unlocks interaction and returns, and the completed tutorial calls it again.
    /// </summary>
    public void StartGame()
    {
        lockInteraction.SetActive(false);

        if (RunTutorial)
        {
            return;
        }
        gameTime = 0;
        Player.OnDead += GameOver;
        // Character and enemy names share the played-flag prefix, so both end up in
        // SaveController's played counts.
        SaveController.CharacterPlayed(CharacterSelected.ToString());
        SaveController.CharacterPlayed(EnemySelected.ToString());

        SaveController.GamesPlayed++;

        if(OnGameStarted != null)
        {
            OnGameStarted();
        }
        
        // Logs the saved selection, which can be Random while the in-game selection is a random
        // pick.
        Parameter[] parameters = new Parameter[] {
            new Parameter("character_selected", SaveController.CharacterSelected.ToString()),
            new Parameter("enemy_selected", SaveController.EnemySelected.ToString())
        };

        FirebaseAnalyticsHelper.EventCustom("level_start", parameters);
        FirebaseAnalyticsHelper.EventCustom("wave_0_started");
        FirebaseAnalyticsHelper.EventLevelUp(0);
    }

    /// <summary>
    /// Compares the round time in seconds with the stored best; for 42.7 against 30, 42.7 is stored
    /// and OnNewHighScore fires. Save runs after the score and the OnGameOver listeners, flushing
    /// whatever they wrote.
    /// </summary>
    void GameOver()
    {
        gamesPlayedSession++;
        isGameRunning = false;
        isGameOver = true;
        joystick.SetActive(false);
        if (gameTime > SaveController.HighScore)
        {
            SaveController.HighScore = gameTime;
        }
        if (OnGameOver != null)
        {
            OnGameOver();
        }

        SaveController.Save();

        Parameter[] parameters = new Parameter[] {
            new Parameter("wave_reached", currentTier),
            new Parameter("eggs_collected", CoinsThisRun),
            new Parameter("time", GameTime)
        };

        FirebaseAnalyticsHelper.EventCustom("level_end", parameters);

        // Each value is that input's share of the total input time; 30 seconds of tap and 90 of
        // joystick give 0.25 and 0.75.
        Parameter[] inputParameters = new Parameter[] {
            new Parameter("tap", Player.TimeOnTap/(Player.TimeOnTap+Player.TimeOnJoystick)),
            new Parameter("joystick", Player.TimeOnJoystick/(Player.TimeOnTap+Player.TimeOnJoystick)),
        };

        FirebaseAnalyticsHelper.EventCustom("input_type", inputParameters);
    }
    /// <summary>
    /// Does no reset itself; it only stops sounds, logs the retry and raises OnGameRestart.
    /// </summary>
    public void PlayAgain()
    {
        SoundController.StopAllSounds();
        FirebaseAnalyticsHelper.EventCustom("game_over_retry");
        FirebaseAnalyticsHelper.EventSelectContent("game_over", "retry");
        if (OnGameRestart != null)
        {
            OnGameRestart();
        }
    }

    /// <summary>
    /// Acts only when the shop's centered character or enemy differs from the saved selection, then
    /// saves both and restarts; a saved Random matches a centered Random, so that case does not
    /// restart.
    /// </summary>
    public void ChangeCharacter()
    {
        if (CharacterEnemyShop.characterCentered.type != SaveController.CharacterSelected
            || CharacterEnemyShop.enemyCentered.type != SaveController.EnemySelected) {
            SaveController.CharacterSelected = CharacterEnemyShop.characterCentered.type;
            SaveController.EnemySelected = CharacterEnemyShop.enemyCentered.type;
            Debug.Log(string.Format("***EXIT SHOP: char selected: {0}, enemy selected: {1}",
                SaveController.CharacterSelected, SaveController.EnemySelected));
            PlayAgain();
        }
    }
}
