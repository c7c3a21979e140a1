/*
 * Drives a physics ball. Move stores a clamped input that FixedUpdate turns into one step of
 * torque, and Jump opens a short window that fires an impulse once the downward raycast finds
 * ground. Each physics step also adds the position to a trail once the ball has moved far enough.
 * The trail, startPos and lastPos are shared with the GameManager handlers: a level change reseeds
 * them at the checkpoint, and a restart turns physics off, tweens the ball backward along the
 * trail and then clears it. Init, called from Start, sets ready and seeds the trail with the start
 * point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public enum BallRotationController
{
    GuidedController,
    ManualController
}

[RequireComponent(typeof(Rigidbody),typeof(SphereCollider))]
public class Ball : BaseBehaviour
{
    [Header("Moviment")]
    public float moveAcceleration=7;
    public float moveSpeed=25;

    [Header("Jumping")]
    public float jumpForce = 20;
    public float jumpToleranceTime = 0.5f;

    public LayerMask GroundRaycastMask;
    [Space]
    public float GroundRaycastLength = 1f;

    [SerializeField]
    private Color pathGizmosColor;

    private Vector3 startPos;
    private Vector3 lastPos;

    [Space]
    List<Vector3> travelledPaths;
    [SerializeField]
    float minDistance = 15f;
    [SerializeField, ReadOnly]
    float lastPathDistance;

    [Space]
    [SerializeField, ReadOnly]
    bool m_Ready;

    [SerializeField, ReadOnly]
    bool isGrounded;
    [SerializeField, ReadOnly]
    Vector3 moveDirection;

    [HideInInspector]
    public UnityEvent  onGetKilled, onReachEnd;

    private GameManager gameManager;

    #region Properties
    public bool ready { get { return m_Ready; } set { m_Ready = value; } }
    public Rigidbody m_Rigidbody { get; private set; }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        gameManager = GameManager.Instance;
        m_Rigidbody = GetComponent<Rigidbody>();
        // Caps the spin rate, so moveSpeed acts as the top angular speed in radians per second
        // rather than as a linear speed.
        m_Rigidbody.maxAngularVelocity = moveSpeed;

        if(gameManager!=null)
        {
            gameManager.OnRestart += GameManager_OnRestart;
            gameManager.OnLevelChange += GameManager_OnLevelChange;
        }
    }
    void Start () {

        Init();

    }

    private void GameManager_OnRestart()
    {
        BackToStart();
    }

    private void GameManager_OnLevelChange(Checkpoint arg0)
    {
        // The checkpoint's respawn becomes both the return target and the reference point for the
        // next recorded distance.
        startPos = lastPos = arg0.respawn.position;
        travelledPaths.Clear();
        travelledPaths.Add(startPos);
    }

    [ContextMenu("Voltar ao ponto inicial")]
    void BackToStart()
    {
        if (!Application.isPlaying)
            return;

        // A kinematic body and a disabled collider keep physics and kill triggers from acting
        // while the tween moves the transform.
        ready = false;
        m_Rigidbody.isKinematic = true;
        m_Rigidbody.velocity = Vector3.zero;
        GetComponent<SphereCollider>().enabled = false;

        // The reversed copy makes the tween run from the newest point back to startPos, while the
        // list itself stays intact until completion.
        var paths = travelledPaths.ToArray();
        Array.Reverse(paths);

        // Takes 0.9 seconds however long the trail is, and SetUpdate(true) keeps it running even
        // when the time scale is zero.
        transform.DOPath(paths, 0.9f, PathType.CatmullRom, PathMode.Full3D, 5)
            .SetEase(Ease.InOutSine).SetUpdate(true).OnComplete(BackToStartComplete);
    }

    void BackToStartComplete()
    {
        ready = true;
        m_Rigidbody.isKinematic = false;
        m_Rigidbody.velocity = Vector3.zero;
        GetComponent<SphereCollider>().enabled = true;
        // The trail restarts with only the start point, so the next return covers only movement
        // made after this one.
        travelledPaths = new List<Vector3>() {
            startPos
        };
    }

    void FixedUpdate()
    {
        isGrounded=Physics.Raycast(transform.position,-Vector3.up, GroundRaycastLength, GroundRaycastMask);
        PerformMoviment();
        TryRecordPosition();
    }


    void PerformJump()
    {
        Vector3 v = m_Rigidbody.velocity;
        // Clearing vertical velocity first gives every jump the same height, whether the ball was
        // rising or falling.
        m_Rigidbody.velocity = new Vector3(v.x, 0, v.z);
        m_Rigidbody.AddForce(Vector3.up * jumpForce,ForceMode.Impulse);

    }
    void PerformMoviment()
    {
        // The torque axis is the input turned a quarter turn about Y, so the ball rolls toward the
        // input: forward (0,0,1) gives torque (7,0,0) at the default acceleration, spinning about
        // +X and rolling along +Z.
        var dir = new Vector3( moveDirection.z, 0 , -moveDirection.x) * moveAcceleration;
        m_Rigidbody.AddTorque(dir);
        // Input lasts a single physics step, so Move must keep being called to keep the ball
        // rolling.
        moveDirection = Vector3.zero;
    }

    /// <summary>
    /// Jumps at once if grounded; otherwise it waits physics steps and jumps on the first grounded
    /// one, giving up after roughly jumpToleranceTime in the air.
    /// </summary>
    IEnumerator JumpToleranceCalculation()
    {
        float t = 0;
        do
        {
            if (!isGrounded)
            {
                yield return new WaitForFixedUpdate();
                t += Time.deltaTime;
            }
            else
            {
                PerformJump();
                break;
            }
        } while (t<jumpToleranceTime);
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Kill")) {
            OnGetKilled();
        } else if (col.CompareTag("Finish")) {
            onReachEnd.Invoke();
        }

    }

    void OnReachEnd()
    {
        onReachEnd.Invoke();

    }

    void OnGetKilled()
    {
        // Freezes the ball in place until BackToStartComplete turns physics back on.
        m_Rigidbody.isKinematic = true;
        onGetKilled.Invoke();
    }

    void TryRecordPosition()
    {            
        // Nothing is recorded while returning (ready is false), without a GameManager, or outside
        // play mode.
        if (!ready||gameManager==null || !gameManager.inPlayMode)
            return;

        var currentPos = transform.position;
        // The squared distance is compared with minDistance, so the default 15 records a point
        // about every 3.87 units.
        lastPathDistance = (currentPos - lastPos).sqrMagnitude;

        if (lastPathDistance >= minDistance)
        {
            lastPos = currentPos;
            travelledPaths.Add(currentPos);
        }
    }

    void Reset()
    {
        pathGizmosColor = Util.RandomColor;
        GroundRaycastMask = LayerMask.NameToLayer("Everything");
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying || travelledPaths == null)
            return;


        // Each point is drawn as a sphere half the collider radius, at 75 percent of the colour's
        // alpha; the curve needs at least two points.
        float radius = GetComponent<SphereCollider>().radius/2;
        var pathsArray = travelledPaths.ToArray();
        Color c = pathGizmosColor;
        c.a *= 0.75f;
        foreach (var v in pathsArray)
        {
            Gizmos.color = c;
            Gizmos.DrawSphere(v, radius);
        }

        if(travelledPaths.Count>1)
            iTween.DrawPathGizmos(pathsArray,pathGizmosColor);

    }

    public void Move(float horizontal, float vertical)
    {
        // Clamping keeps diagonal input from being faster than straight input: (1,0,1) is
        // shortened to length 1.
        moveDirection = Vector3.ClampMagnitude(new Vector3(horizontal, 0, vertical), 1);
    }

    public void Jump()
    {
        // Stopping by name first restarts the window on repeated presses instead of running
        // several windows that could each jump.
        StopCoroutine("JumpToleranceCalculation");
        StartCoroutine("JumpToleranceCalculation");
    }
    public void Init()
    {
        ready = true;

        // The start comes from the current checkpoint's respawn, or from the ball's own position
        // when there is no GameManager.
        if (gameManager)
            startPos = lastPos = gameManager.currentCheckpoint.respawn.position;
        else startPos = transform.position;
        travelledPaths = new List<Vector3>()
        {
            startPos
        };
    }

}
