/*
 * Turns two trigger zones into level events: the activator reports the player entering once per
 * run, and the deactivator reports every player entry. Both are raised through static events that
 * pass this checkpoint, so a single GameManager subscription hears every checkpoint. A restart
 * state closes the door and re-arms the activator. Activate and Deactivate switch targetGameObject
 * on and off, and the respawn transform marks where the ball is placed.
 */
using System.Linq;
using UnityEngine;
using UnityQuery;

public class Checkpoint : MonoBehaviour
{
    public GameObject targetGameObject;

    public Checkpoint nextCheckpoint;
    public NewLevelConfig levelConfig;

    [Space]
    public Door door;

    [Space(4)]
    public Trigger3D activator;
    public Trigger3D deactivator;

    [Space(4)]
    public Transform respawn;

    /// <summary>
    /// Keeps OnPlayerEnter from firing again until a Restarting state clears it.
    /// </summary>
    bool playerAlreadyActivated;

    const string PLAYER_TAG = "Player";

    /// <summary>
    /// Static, so toggling showGizmos on any checkpoint shows or hides the markers of all
    /// checkpoints.
    /// </summary>
    static bool showGizmosGlobal = false;

    [SerializeField]
    Color gizmosColor;

    [Expose(true)]
    public bool showGizmos
    {
        get { return showGizmosGlobal; }
        set { showGizmosGlobal = value; }
    }

    void Start()
    {
        if (activator)
        {
            activator.OnEnter.AddListener(Activator_OnPlayerEnter);
        }

        if (deactivator)
        {
            deactivator.OnEnter.AddListener(Deactivator_OnPlayerExit);
        }

        SceneSingleton<GameManager>.Instance.OnGameStateChange += GameManager_OnGameStateChange;
    }

    void GameManager_OnGameStateChange(GameState gameState)
    {
        if (gameState == GameState.Restarting)
        {
            // The door needs to be assigned here, because it is called without a check.
            door.Close();
            playerAlreadyActivated = false;
        }
    }

    #region Activator
    void Activator_OnPlayerEnter(Collider arg0)
    {
        if (playerAlreadyActivated || !arg0.CompareTag(PLAYER_TAG))
        {
            return;
        }

        playerAlreadyActivated = true;

        if (OnPlayerEnter != null)
        {
            OnPlayerEnter(this);
        }
    }

    public static event UnityEngine.Events.UnityAction<Checkpoint> OnPlayerEnter;

    #endregion

    #region Deactivator

    /// <summary>
    /// Unlike the activator, this has no once-only guard, so each player entry raises OnPlayerExit.
    /// </summary>
    void Deactivator_OnPlayerExit(Collider arg0)
    {
        if (!arg0.CompareTag(PLAYER_TAG))
        {
            return;
        }

        if (OnPlayerExit != null)
        {
            OnPlayerExit(this);
        }
    }

    public static event UnityEngine.Events.UnityAction<Checkpoint> OnPlayerExit;

    #endregion

    void Reset()
    {
        gizmosColor = Util.RandomColor;

        targetGameObject = gameObject;

        // Reset takes the first child tagged Respawn as the respawn point; if there is none, the
        // field is left as it was.
        GameObject respawn = UnityQuery.GameObjects
            .GetChildren(targetGameObject)
            .FirstOrDefault(o => o.tag == "Respawn");

        if (respawn != null)
        {
            this.respawn = respawn.transform;
        }
    }

    void OnDrawGizmos()
    {
        if (!showGizmosGlobal)
        {
            return;
        }

        Gizmos.color = gizmosColor.WithAlpha(0.5f);
                
        if (respawn != null)
        {
            Gizmos.DrawSphere(respawn.position, 0.7f);
        }
    }

    /// <summary>
    /// Enables the whole target object, which is this GameObject unless it was changed after Reset.
    /// </summary>
    public void Activate()
    {
        targetGameObject.SetActive(true);
    }

    public void Deactivate()
    {
        targetGameObject.SetActive(false);
    }
}
