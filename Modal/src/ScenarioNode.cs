/*
 * Marks one level on the level-select map by linking a level config to a camera point and an
 * opening camera path. After loading the config's saved state, it toggles objects that depend on
 * whether the level is finished. Paid-only levels go through a purchase prompt before the node
 * hands itself to MainMenu.Open. Editor gizmos draw its camera point and path.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Foundation/Databinding/BindingContext")]
public class ScenarioNode : MonoBehaviour
{
    [Space]
    public NewLevelConfig LevelConfig;

    public GameObject CanvasGameObject;

    [Space, Name("Posição da camera")]
    public Transform CameraPosition;

    [Name("Caminho de abertura da fase")]
    public Transform[] OpeningScenarioPath;


    [Space]
    public GameObject[] ToEnable;
    public GameObject[] ToDisable;

    [ContextMenuItem("New random color", "ResetColor"), Space]
    [SerializeField]
    Color gismozColor;

    void Awake()
    {
        if (LevelConfig != null)
        {
            LevelConfig.OnBindingUpdate += LevelConfigOnOnBindingUpdate;
        }
    }

    void Start()
    {
        if (LevelConfig == null)
        {
            return;
        }

        // Load must run before the toggles so finalized reflects saved progress.
        LevelConfig.Load();

        // ToEnable objects show only for finished levels, and ToDisable objects only for
        // unfinished ones.
        ToEnable.Each(a => a.SetActive(LevelConfig.finalized));
        ToDisable.Each(a => a.SetActive(!LevelConfig.finalized));
    }

    private void LevelConfigOnOnBindingUpdate(Foundation.Databinding.ObservableMessage observableMessage)
    {
    }

    public void Open()
    {
        // Without a purchase, an OkCancel message is shown; OK opens the purchase dialog, and only
        // a successful purchase continues to the opening.
        if (LevelConfig.isPaidOnly && !GameConfig.purchased)
        {
            new Modal
                .Message("Paid only", "You need to pay to play this and the next phases.\r\nSorry for the inconvenience, but we need that money to continue the development of this and other games that we are developing.",
                    Modal.MessageType.OkCancel).Show().SetOnOk(() =>
                    {
                        GameConfig.OpenPurchaseDialog(purchased =>
                        {
                            if (purchased)
                            {
                                PerformOpen();
                            }
                        });
                    });
        }
        else
        {
            PerformOpen();
        }
    }

    void PerformOpen()
    {
        // Uses the first MainMenu found in the scene. CanvasGameObject is hidden even if MainMenu
        // ignores the call while buzy.
        FindObjectOfType<MainMenu>().Open(this);

        if (CanvasGameObject != null)
        {
            CanvasGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the inspector; it defaults the
    /// camera point to this node and picks a gizmo color.
    /// </summary>
    void Reset()
    {
        CameraPosition = transform;
        ResetColor();
    }

    void ResetColor()
    {
        gismozColor = Util.RandomColor;
    }

    void OnDrawGizmos()
    {
        if (!CameraPosition) return;

        Gizmos.color = gismozColor;
        Gizmos.DrawSphere(CameraPosition.position, 0.3f);

        var allNodes = new List<Vector3> { CameraPosition.position };
        // The path is drawn starting from the camera point.
        allNodes.AddRange(OpeningScenarioPath.Select(t => t.position));

        if (allNodes.Count > 1)
        {
            iTween.DrawPathGizmos(allNodes.ToArray(), gismozColor);
        }
    }
}
