/*
 * Runs a level as a state machine. Awake chooses the checkpoint that matches the static
 * currentLevelConfig, switches the others off, places the ball on that checkpoint's respawn point,
 * fills the timer from the level's bonusTime and, after an optional countdown, enters Running.
 * Update counts the timer down to Gameover. The static checkpoint events drive progress: entering
 * saves and opens the next door, sometimes only after a purchase, and exiting moves
 * currentCheckpoint forward. Retry winds the timer back, raises OnRestart and waits until the ball
 * and BonusTime objects are ready before initializing again.
 */
using DG.Tweening;
using RSG;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : SceneSingleton<GameManager>
{
    [Space]
    [SerializeField]
    Ball m_BallPrefab;

    #region Time
    [Space]
    [SerializeField, ReadOnlyAttribute]
    float m_timeLeft;
    public float timeLeft
    {
        get { return m_timeLeft; }
        private set
        {
            // Notifies on every assignment, which includes every frame while Update counts down.
            m_timeLeft = value;
            NotifyProperty("timeLeft", value);
        }
    }
    #endregion

    [SerializeField, ReadOnlyAttribute]
    GameState m_State;
    public GameState state
    {
        get { return m_State; }
        private set
        {
            // Assigning the current state again sends no notifications and no event.
            if (m_State == value)
            {
                return;
            }

            m_State = value;

            NotifyProperty("state", value);
            // The derived flags are announced as well, because they depend on state.
            NotifyProperty("inPlayMode", inPlayMode);
            NotifyProperty("canRestart", canRestart);

            if (OnGameStateChange != null)
            {
                OnGameStateChange(value);
            }
        }
    }

    public event UnityAction<GameState> OnGameStateChange;

    public event UnityAction<float> OnGetExtraTime;

    public event UnityAction OnRestart;

    public event UnityAction<Checkpoint> OnLevelChange;

    public event UnityAction<bool> OnTogglePause;

    /// <summary>
    /// Has an effect only inside the editor, because PreInitialize also checks
    /// Application.isEditor.
    /// </summary>
    [Tooltip("Só funciona no editor")]
    [SerializeField, NameAttribute("Pular contagem regressiva")]
    bool skipCountdown = true;

    [Space]
    [SerializeField, ReadOnlyAttribute]
    public Ball ball;

    [SerializeField]
    UnityEvent m_fimdotempo;

    [SerializeField]
    UnityEvent segundosfinais;

    [SerializeField]
    UnityEvent segundosnormais;

    [ReadOnlyAttribute]
    public Checkpoint currentCheckpoint;

    /// <summary>
    /// Being static, it outlives scene reloads and chooses which checkpoint the next load starts
    /// from.
    /// </summary>
    public static NewLevelConfig currentLevelConfig;

    protected override void Awake()
    {
        base.Awake();

        // Removed in OnDestroy; the events are static and outlive this instance, so without that
        // the handlers of a destroyed manager would keep running after a reload.
        Checkpoint.OnPlayerEnter += Checkpoint_OnPlayerEnter;
        Checkpoint.OnPlayerExit += Checkpoint_OnPlayerExit;

        // The array must hold at least one checkpoint, because index 0 is read directly.
        Checkpoint[] checkpoints = SceneSingleton<SceneMaster>.Instance.Checkpoints;

        if (currentLevelConfig == null)
        {
            currentLevelConfig = checkpoints[0].levelConfig;
        }

        // If no checkpoint matches the chosen config, play starts from the first checkpoint, with
        // its config.
        currentCheckpoint = checkpoints.FirstOrDefault(s => s.levelConfig == currentLevelConfig) ?? checkpoints[0];
        // This can be null only when the first array entry is null, and in that case setup is
        // skipped.
        if (currentCheckpoint == null)
        {
            return;
        }
        currentLevelConfig = currentCheckpoint.levelConfig;

        // The ball is placed before PreInitialize starts the timer and the state changes.
        SetupReferences();
        PreInitialize();
    }

    void OnDestroy()
    {
        Checkpoint.OnPlayerEnter -= Checkpoint_OnPlayerEnter;
        Checkpoint.OnPlayerExit -= Checkpoint_OnPlayerExit;
    }

    void Update()
    {
        if (state != GameState.Running)
        {
            return;
        }

        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0)
        {
            // Once the state is Gameover, the next frames return early, but the rest of this frame
            // still runs.
            state = GameState.Gameover;
        }

        //Imprimir os tempos na tela do jogo
        if (timeLeft <= 0)
        {
            m_fimdotempo.Invoke();
        }

            // At exactly 10 seconds this block and the next both fire; at 0 or below, this one
            // fires together with m_fimdotempo.
            if (timeLeft <= 10)
        {
            segundosfinais.Invoke();
        }

            if (timeLeft >= 10)
        {
            segundosnormais.Invoke();
        }
    }

    void SetupReferences()
    {
        // Only the current checkpoint's target object stays active.
        SceneSingleton<SceneMaster>.Instance.Checkpoints
            .Where(checkpoint => checkpoint != currentCheckpoint)
            .Each(checkpoint => checkpoint.Deactivate());

        currentCheckpoint.Activate();

        if (ball == null)
        {
            ball = FindObjectOfType<Ball>() ?? Instantiate(m_BallPrefab);
        }

        // Detaching makes the respawn position a plain world position.
        ball.transform.SetParent(null);
        ball.transform.position = currentCheckpoint.respawn.position;
        ball.onGetKilled.AddListener(GameOver);
    }

    /// <summary>
    /// Usado como uma etapa de carregamento
    /// </summary>
    void PreInitialize()
    {
        state = GameState.Initializing;

        // The timer restarts from the level's bonusTime on every load and retry.
        timeLeft = currentLevelConfig.bonusTime;

        // State stays Initializing during the countdown, so Update doesn't consume time.
        if (Application.isEditor && skipCountdown)
        {
            Initialize();
        }
        else
        {
            Countdown.Count(3)
                .Then(() =>
                {
                    Initialize();
                })
                .Done();
        }
    }

    void Initialize()
    {
        state = GameState.Running;
    }

    void GameOver()
    {
        state = GameState.Gameover;
    }

    void Checkpoint_OnPlayerEnter(Checkpoint checkpoint)
    {
        // Saves the time left into the current level config on every checkpoint entry, before the
        // next level is checked.
        Save();

        if (checkpoint.nextCheckpoint == null)
        {
            // Reaching the last checkpoint in the array without a next one loads scene 0.
            if (SceneSingleton<SceneMaster>.Instance.Checkpoints.Last() == checkpoint)
            {
                Debug.Log("Ultimo checkpoint", checkpoint);

                SceneTransition.LoadScene(0);
            }
            else
            {
                Debug.LogError("O checkpoint atual não tem uma referencia para o proximo checkpoint", checkpoint);
            }

            return;
        }

        if (checkpoint.nextCheckpoint.levelConfig == null)
        {
            Debug.LogError("O proximo checkpoint não tem nenhum LevelConfig nele", checkpoint.nextCheckpoint);
            return;
        }

        // Activates the next checkpoint's objects, sets timeScale back to 1 (which also ends the
        // purchase pause) and opens this checkpoint's door once WaitFor resolves.
        Action startNewLevel = () =>
        {
            // Checkpoint ===> Proximo checkpoint
            checkpoint.nextCheckpoint.Activate();

            // timeScale para garantir que nada vai atrapalhar o foco na nova física.
            Time.timeScale = 1;

            if (checkpoint.door == null)
            {
                Debug.LogError("Esse checkpoint não tem uma porta para abrir", checkpoint);
                return;
            }

            WaitFor(0.5f, 1.5f).Done(() => checkpoint.door.Open());
        };

        // For a paid-only level that hasn't been bought, the game freezes while the purchase runs;
        // success continues the level and failure unfreezes and loads scene 0.
        if (checkpoint.nextCheckpoint.levelConfig.isPaidOnly && !GameConfig.purchased)
        {
            Time.timeScale = 0;

            GameConfig.TryPurchaseGame()
                .Done(startNewLevel, ex =>
                {
                    Time.timeScale = 1;
                    SceneTransition.LoadScene(0);
                });
        }
        else
        {
            startNewLevel();
        }
    }

    void Checkpoint_OnPlayerExit(Checkpoint checkpoint)
    {
        // Ignored during a restart, and on the last checkpoint, which has none to move to.
        if (state == GameState.Restarting || currentCheckpoint.nextCheckpoint == null)
        {
            return;
        }

        // Leaving hands control to the next checkpoint; the last one has none to hand it to.
        currentCheckpoint.Deactivate();

        currentCheckpoint = currentCheckpoint.nextCheckpoint;
        currentCheckpoint.Activate();
        currentLevelConfig = currentCheckpoint.levelConfig;

        // Re-enters Running; if the state is already Running, the setter sends nothing.
        Initialize();

        if (OnLevelChange != null)
        {
            OnLevelChange(currentCheckpoint);
        }
    }

    void Save()
    {
        currentLevelConfig.Save(timeLeft, true);
    }

    public void TogglePause(bool newState)
    {
        if (!Application.isPlaying)
        {
            return;
        }

        // The argument means resume: TogglePause(false) sets paused to true and timeScale to 0,
        // and OnTogglePause receives paused rather than the argument.
        paused = !newState;
        Time.timeScale = (newState ? 1 : 0);

        if (OnTogglePause != null)
        {
            OnTogglePause(paused);
        }
    }

    public void Retry()
    {
        if (state == GameState.Restarting || !Application.isPlaying)
        {
            return;
        }

        // Unpauses so the timeScale-based game runs again during the restart.
        TogglePause(true);

        state = GameState.Restarting;

        // Winds the displayed time back to bonusTime over 0.6 seconds after a 0.25 second delay,
        // updating independently of timeScale, with each step going through the timeLeft setter.
        DOTween.To(() => timeLeft, value => timeLeft = value, currentLevelConfig.bonusTime, 0.6f)
            .SetEase(Ease.InCirc)
            .SetDelay(0.25f)
            .SetUpdate(true);

        Rigidbody ballRb = ball.m_Rigidbody;

        ballRb.velocity = Vector3.zero;
        ballRb.angularVelocity = Vector3.zero;

        // Takes the BonusTime objects present at this moment; the level starts again only when
        // each one is destroyed, disabled or ready and the ball is ready.
        BonusTime[] bonusTimes = FindObjectsOfType<BonusTime>();
        WaitUntil(() => bonusTimes.All(bonus => bonus == null || !bonus.enabled || bonus.ready) && ball.ready)
            .Then(PreInitialize)
            .Done();

        if (OnRestart != null)
        {
            // OnRestart is what sends BonusTime objects back to their start and clears their ready
            // flag.
            OnRestart();
        }
    }

    public static void AddExtraTime(float amount)
    {
        // Goes through the setter so listeners see the new total, and then reports the amount
        // added.
        SceneSingleton<GameManager>.Instance.timeLeft += amount;

        if (SceneSingleton<GameManager>.Instance.OnGetExtraTime != null)
        {
            SceneSingleton<GameManager>.Instance.OnGetExtraTime(amount);
        }
    }

    public bool inPlayMode
    {
        // BonusTime records positions only while this is true.
        get { return state == GameState.Running || state == GameState.InCheckpoint; }
    }

    public bool canRestart
    {
        get
        {
            GameState[] states = { GameState.InCheckpoint, GameState.Gameover, GameState.Running };
            return states.Any(t => state == t);
        }
    }

    public bool paused
    {
        get; private set;
    }

    #region DEBUG
    public void QuitToMainMenu()
    {
        if (state == GameState.Restarting || !Application.isPlaying)
        {
            return;
        }

        Time.timeScale = 0f;

        TogglePause(true);

        state = GameState.Restarting;

        DOTween.To(() => timeLeft, value => timeLeft = value, currentLevelConfig.bonusTime, 0.6f)
            .SetEase(Ease.InCirc)
            .SetDelay(0.25f)
            .SetUpdate(true);

        Rigidbody ballRb = ball.m_Rigidbody;

        ballRb.velocity = Vector3.zero;
        ballRb.angularVelocity = Vector3.zero;

        BonusTime[] bonusTimes = FindObjectsOfType<BonusTime>();
        WaitUntil(() => bonusTimes.All(bonus => bonus == null || !bonus.enabled || bonus.ready) && ball.ready)
            .Then(PreInitialize)
            .Done();

        if (OnRestart != null)
        {
            OnRestart();
        }

        // Runs the same restart steps as Retry, then starts loading the Menu scene asynchronously.
        SceneManager.LoadSceneAsync("Menu");
    }
    #endregion
}
