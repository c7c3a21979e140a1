/*
 * Records where this physics body travels during play and sends it back along that route on
 * restart. While the GameManager reports play mode, a repeating timer adds the current position
 * whenever it has moved far enough from the last recorded point. Touching a collider with the
 * configured tag freezes the body and grants extra time once. On restart the recorded points are
 * reversed into an iTween move, and on completion the physics, the bonus flag and the route are
 * reset, with ready telling GameManager.Retry that the return has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(SphereCollider))]
public class BonusTime : MonoBehaviour
{
    [SerializeField]
    Color pathGizmosColor;

    /// <summary>
    /// startPos is taken on enable and is where OnDisable and a finished return lead back to;
    /// lastPos is the most recently recorded point, which the distance check measures from.
    /// </summary>
    Vector3 startPos, lastPos;

    /// <summary>
    /// Caminhos que a bola passou
    /// </summary>
    [Space]
    List<Vector3> travelledPaths;

    [SerializeField, ReadOnlyAttribute] float lastPathDistance;

    Rigidbody m_Rigidbody;

    /// <summary>
    /// Set by the first tagged trigger so extra time is granted only once per run; cleared when the
    /// return move completes.
    /// </summary>
    bool pointsHasGived;

    GameManager gameManager;

    [Header("Configs")]
    [SerializeField]
    string tagGround = "Kill";

    [SerializeField]
    float extraTime = 30;

    [SerializeField]
    float minDistance = 15f;

    [SerializeField, ReadOnlyAttribute]
    bool m_Ready = true;

    public bool ready
    {
        get { return m_Ready; }
        set { m_Ready = value; }
    }

    void OnEnable()
    {
        gameManager = SceneSingleton<GameManager>.Instance;
        gameManager.OnRestart += GameManager_OnRestart;

        // Sampling starts after 2 seconds and repeats every 0.5 seconds; the method is named by
        // string, so the CancelInvoke in OnDisable must use the same name.
        InvokeRepeating("TryRecordPosition", 2, 0.5f);

        if (!m_Rigidbody)
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        startPos = lastPos = transform.position;

        travelledPaths = new List<Vector3> { lastPos };
    }

    void OnDisable()
    {
        CancelInvoke("TryRecordPosition");

        transform.position = startPos;

        travelledPaths = null;

        if (gameManager)
        {
            gameManager.OnRestart -= GameManager_OnRestart;
        }
    }

    void GameManager_OnRestart()
    {
        BackToStart();
    }

    void TryRecordPosition()
    {
        if (!ready || gameManager == null || !gameManager.inPlayMode)
        {
            return;
        }

        Vector3 position = transform.position;
        // sqrMagnitude is the squared distance, so minDistance works as a squared threshold: with
        // 15, a move of 4 units (16) is recorded but a move of 3.8 units (14.44) is not.
        lastPathDistance = (position - lastPos).sqrMagnitude;

        if (lastPathDistance >= minDistance)
        {
            lastPos = position;
            travelledPaths.Add(position);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(tagGround) || pointsHasGived)
        {
            return;
        }

        m_Rigidbody.isKinematic = true;
        GameManager.AddExtraTime(extraTime);

        pointsHasGived = true;
    }

    void BackToStart()
    {
        m_Rigidbody.isKinematic = true;
        m_Rigidbody.velocity = Vector3.zero;

        // Stays false until BackToStartComplete runs; GameManager.Retry waits for every enabled
        // BonusTime to be ready before starting the level again.
        ready = false;

        Vector3[] paths = this.travelledPaths.ToArray();
        
        // Reversed so the move starts at the newest point and ends at the list's first entry,
        // which is always startPos.
        System.Array.Reverse(paths);

        Hashtable hash = new Hashtable();
        hash["time"] = 1.5f;
        // iTween calls BackToStartComplete by name on this GameObject when the 1.5 second move
        // ends.
        hash["oncomplete"] = "BackToStartComplete";

        // When only the start point was recorded, the body moves straight to it through the
        // position key instead of following a path.
        if (paths.Length == 1)
        {
            hash["position"] = paths[0];
        }else{
            hash["path"] = paths;
        }
            
        iTween.MoveTo(gameObject, hash);
    }

    void BackToStartComplete()
    {
        m_Rigidbody.velocity = Vector3.zero;
        ready = true;
        pointsHasGived = false;
        m_Rigidbody.isKinematic = false;
        // Recording for the next run begins again from startPos.
        travelledPaths = new List<Vector3> { startPos };
    }

    void OnDrawGizmos()
    {
        if (!Application.isPlaying || travelledPaths == null)
        {
            return;
        }

        Vector3[] paths = travelledPaths.ToArray();
        // Markers are drawn at half the collider radius.
        float radius = GetComponent<SphereCollider>().radius / 2f;

        Color color = pathGizmosColor;

        color.a *= 0.75f;

        foreach (var path in paths)
        {
            Gizmos.color = color;
            Gizmos.DrawSphere(path, radius);
        }
    }

    void Reset()
    {
        pathGizmosColor = Util.RandomColor;
    }
}
