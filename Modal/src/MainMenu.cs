/*
 * Drives the level-select screen. The camera is dragged horizontally by touch and, after release,
 * snaps to the nearest active scenario node. The screen can also play a credits tour along set
 * points, or fly along a node's opening path before loading the level scene. A shared buzy flag
 * blocks touch and further opens while a tour or an opening runs. Start sums every node's time
 * into totalTimeLeft and publishes it for data binding.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityQuery;

public class MainMenu : BaseBehaviour
{
    [SerializeField]
    Object gameScene;

    [SerializeField]
    Camera targetCamera;

    [Range(0.5f, 5), Tooltip("Tempo da animação da camera entrando na fase")]
    [SerializeField]
    float animationTime = 3;

    [Space, SerializeField]
    Transform[] creditsTour;

    [SerializeField]
    RectTransform playerActionbar;

    [Space, Tooltip("Caso algum GameObject estiver ativo, ele não deixará que a camera faça a movimentação entre fases via touch"), SerializeField]
    GameObject[] activeGameObjectsToBlockTouch;



    /// <summary>
    /// Searched fresh on every access, so it reflects nodes activated or deactivated at runtime;
    /// the order is whatever FindObjectsOfType returns.
    /// </summary>
    ScenarioNode[] scenarioNodes
    {
        get { return FindObjectsOfType<ScenarioNode>(); }
    }


    //Variaveis usadas na movimentação da camera
    bool buzy;
    Vector2 delta;
    Tweener tween;

    [ReadOnly]
    public float totalTimeLeft;

    public float m_previousLevelTimeLeft;

    protected override void Awake()
    {
        base.Awake();

        Lean.LeanTouch.OnFingerDrag += LeanTouch_OnFingerDrag;
        Lean.LeanTouch.OnFingerUp += LeanTouch_OnFingerUp;
    }

    void OnDestroy()
    {
        Lean.LeanTouch.OnFingerDrag -= LeanTouch_OnFingerDrag;
        Lean.LeanTouch.OnFingerUp -= LeanTouch_OnFingerUp;
    }

    void Start()
    {
        foreach (var config in scenarioNodes.Select(node => node.LevelConfig).ToArray())
        {
            // First levels count their starting bonus time and the others their saved time left.
            // For example, a first level with 60 bonus and two others with 10 and 5 left gives 75.
            totalTimeLeft += config.isFirstLevel ? config.bonusTime : config.timeLeft;
        }

        NotifyProperty("totalTimeLeft", totalTimeLeft);
    }

    void OnDrawGizmos()
    {
        Transform[] validTransforms = creditsTour.Where(t => t != null).ToArray();

        if (validTransforms.Length > 1)
        {
            iTween.DrawPath(validTransforms);
        }
    }

    void LeanTouch_OnFingerUp(Lean.LeanFinger leanFinger)
    {
        if (buzy) return;

        // Any active object in this inspector list suppresses both dragging and snapping.
        if (activeGameObjectsToBlockTouch.Any(g => g.activeSelf)) return;

        // The snap waits 0.8 s and is skipped if any finger is down again by then, so quick
        // successive drags are not interrupted.
        WaitFor(.8f).Then(() =>
        {
            if (Lean.LeanTouch.Fingers.Count > 0) return;


            // Picks the active node camera point closest to the camera on the x axis only; First
            // throws when no node qualifies.
            var nearestPosition = scenarioNodes.Where(node => node.CameraPosition != null && node.gameObject.activeSelf).Select(node => node.CameraPosition).OrderBy(tranf => Mathf.Abs(tranf.position.x - targetCamera.transform.position.x)).First().position;

            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }

            // Speed-based, so 7 is units per second rather than a duration.
            tween = targetCamera.transform.DOMove(nearestPosition, 7).SetSpeedBased();

        }).Done();
    }

    void LeanTouch_OnFingerDrag(Lean.LeanFinger leanFinger)
    {
        if (buzy) return;

        if (activeGameObjectsToBlockTouch.Any(g => g.activeSelf)) return;

        // A drag cancels any running snap so the finger moves the camera directly.
        if (tween != null && tween.IsPlaying())
        {
            tween.Kill();
        }

        var lhInput = leanFinger.DeltaScreenPosition.x;
        // Dragging right moves the camera left, so the scene follows the finger. The pixel delta
        // is scaled by the fixed time step.
        targetCamera.transform.position += Vector3.left * lhInput * Time.fixedDeltaTime;
    }

    IEnumerator CreditsTourRoutine()
    {
        // Stays set for the whole tour, so touch input and Open are ignored until the camera has
        // returned.
        buzy = true;

        var previousPosY = playerActionbar.position.y;

        var canvasGrounp = playerActionbar.GetComponent<CanvasGroup>();

        if (canvasGrounp)
        {
            canvasGrounp.interactable = false;
        }

        // Moves the action bar down to world y -50 while its buttons are disabled; its stored y is
        // restored afterwards.
        playerActionbar.DOMoveY(-50, 1.5f);

        for (int n = 0; n < creditsTour.Length; n++)
        {
            // Each tour point takes 3 seconds to reach, followed by a half-second pause.
            yield return targetCamera.transform.DOMove(creditsTour[n].position, 3).WaitForCompletion();

            yield return new WaitForSeconds(.5f);
        }

        playerActionbar.DOMoveY(previousPosY, 1.5f);

        if (canvasGrounp)
        {
            canvasGrounp.interactable = true;
        }

        // Ends at the first node's camera point, which depends on the order FindObjectsOfType
        // returns.
        yield return targetCamera.transform.DOMove(scenarioNodes[0].CameraPosition.position, 3).WaitForCompletion();

        buzy = false;
    }

    public void PerformCreditsTour()
    {
        Foundation.Tasks.UnityTask.RunCoroutine(CreditsTourRoutine);
    }

    public void Open(ScenarioNode scenarioNode)
    {
        // Ignored while a tour or another opening runs; once set here, the flag is not cleared in
        // this class.
        if (buzy) return;
        buzy = true;

        Vector3[] positions = scenarioNode.OpeningScenarioPath.Where(t => t != null).Select(t => t.position).ToArray();

        var hash = new Hashtable();

        hash["time"] = animationTime;
        hash["easetype"] = iTween.EaseType.easeInSine;
        //path, Vector3[]
        if (positions.Length > 1)
        {
            hash["path"] = positions;
        }
        else
        {
            hash["position"] = positions.Length > 0 ? positions[0] : targetCamera.transform.position;
        }

        iTween.MoveTo(targetCamera.gameObject, hash);

        // Stored in a static field before the load, so it survives the scene change.
        GameManager.currentLevelConfig = scenarioNode.LevelConfig;

        // The scene load starts halfway through the camera move, e.g. 1.5 s into the default 3 s
        // animation.
        WaitFor(animationTime/2).Then(() =>
        {
            SceneTransition.LoadScene("f1");
        }).Done();
    }
}
