/*
 * Relays Unity UI event-system callbacks (pointer, drag, scroll, select, submit, cancel and move)
 * from a RectTransform to C# events that other scripts subscribe to. CanvasEvents implements each
 * handler interface and passes the received event data to the matching event. CanvasEventExtension
 * lets callers subscribe and unsubscribe through extension methods on RectTransform, picking the
 * event with an enum value. Subscribing adds a CanvasEvents component the first time it is needed,
 * while unsubscribing never creates one. The object keeps a transparent Image so the UI raycast
 * can hit it without anything being seen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityQuery;

/// <summary>
/// Attach this script as a parent RectTransform object of a RectTransform (for example: drag handlers)
/// it will then recieve all pointer events that occured inside of this RectTransform.
/// This includes lots of events, like OnDrag, OnDrop, OnEndDrag, OnPointerEnter, OnPointerExit, OnPointerDown, OnPointerUp, OnSelect, OnDeselect, OnScroll, etc...
/// </summary>
[RequireComponent(typeof(Image))]
public class CanvasEvents : MonoBehaviour,
    IBeginDragHandler,
    ICancelHandler,
    IDeselectHandler,
    IDragHandler,
    IDropHandler,
    IEndDragHandler,
    IInitializePotentialDragHandler,
    IMoveHandler,
    IPointerClickHandler,
    IPointerDownHandler,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerUpHandler,
    IScrollHandler,
    ISelectHandler,
    ISubmitHandler
{
    /// <summary>
    /// When true, OnEnable sets an existing Image's alpha to 0 every time the component is enabled,
    /// not just the first time. When false, an existing Image keeps its color.
    /// </summary>
    [Name("Esconder imagem ao iniciar")]
    [Tooltip ("Quando o objeto for iniciado, colocar o alpha da imagem como 0f")]
    public bool hideImageOnEnable = true;

    /// <summary>
    /// Each event stays null until something subscribes, so the On... methods below check for null
    /// before invoking, since invoking a null delegate throws NullReferenceException. Subscribing
    /// the same delegate twice makes it run twice per event.
    /// </summary>
    public event UnityAction<BaseEventData>     Select;
    public event UnityAction<BaseEventData>     Submit;
    public event UnityAction<BaseEventData>     Cancel;
    public event UnityAction<BaseEventData>     Deselect;
    public event UnityAction<PointerEventData>  InitializePotentialDrag;
    public event UnityAction<PointerEventData>  BeginDrag;
    public event UnityAction<PointerEventData>  Drag;
    public event UnityAction<PointerEventData>  Drop;
    public event UnityAction<PointerEventData>  EndDrag;
    public event UnityAction<AxisEventData>     Move;
    public event UnityAction<PointerEventData>  PointerEnter;
    public event UnityAction<PointerEventData>  PointerExit;
    public event UnityAction<PointerEventData>  PointerClick;
    public event UnityAction<PointerEventData>  PointerUp;
    public event UnityAction<PointerEventData>  PointerDown;
    public event UnityAction<PointerEventData>  Scroll;

    /// <summary>
    /// Runs on every enable. The Image matters because the UI raycaster finds event targets through
    /// Graphic components, so an alpha-0 Image can still be hit by pointer events while showing
    /// nothing.
    /// </summary>
    void OnEnable()
    {
        var image = GetComponent<Image>();
        if (image && hideImageOnEnable)
        {
            image.color = image.color.WithAlpha(0f);
        }

        // Fallback when no Image is found: one is added and made transparent whatever
        // hideImageOnEnable says, so the object can still receive raycasts.
        if (!image)
        {
            image = gameObject.AddComponent<Image>();
            image.color = image.color.WithAlpha(0f);
        }
    }

    /// <summary>
    /// Each interface method below passes its event data unchanged to the event with the matching
    /// name. With no subscribers the call does nothing.
    /// </summary>
    public void OnPointerClick (PointerEventData eventData)
    {
        if (PointerClick!=null)
            PointerClick (eventData);
    }
    public void OnPointerDown (PointerEventData eventData)
    {
        if (PointerDown!=null)
            PointerDown (eventData);
    }
    public void OnPointerUp (PointerEventData eventData)
    {
        if (PointerUp!=null)
            PointerUp (eventData);
    }

    public void OnBeginDrag (PointerEventData eventData)
    {
        if (BeginDrag!=null)
            BeginDrag (eventData);
    }
    public void OnDrag (PointerEventData eventData)
    {
        if (Drag!=null)
            Drag (eventData);
    }
    public void OnEndDrag (PointerEventData eventData)
    {
        if (EndDrag!=null)
            EndDrag (eventData);
    }

    public void OnCancel (BaseEventData eventData)
    {
        if (Cancel!=null)
            Cancel (eventData);
    }
    public void OnDeselect (BaseEventData eventData)
    {
        if (Deselect!=null)
            Deselect (eventData);
    }
    public void OnDrop (PointerEventData eventData)
    {
        if (Drop!=null)
            Drop (eventData);
    }
        
    /// <summary>
    /// The event system sends this when a press might turn into a drag, before BeginDrag fires.
    /// </summary>
    public void OnInitializePotentialDrag (PointerEventData eventData)
    {
        if (InitializePotentialDrag!=null)
            InitializePotentialDrag (eventData);
    }

    /// <summary>
    /// The only handler that receives AxisEventData (a navigation direction) rather than pointer or
    /// base data, which is why it has its own AxisEvent overloads below.
    /// </summary>
    public void OnMove (AxisEventData eventData)
    {
        if (Move!=null)
            Move (eventData);
    }

    public void OnPointerEnter (PointerEventData eventData)
    {
        if (PointerEnter!=null)
            PointerEnter (eventData);
    }
    public void OnPointerExit (PointerEventData eventData)
    {
        if (PointerExit!=null)
            PointerExit (eventData);
    }
    public void OnScroll (PointerEventData eventData)
    {
        if (Scroll!=null)
            Scroll (eventData);
    }
    public void OnSelect (BaseEventData eventData)
    {
        if (Select!=null)
            Select (eventData);
    }
    public void OnSubmit (BaseEventData eventData)
    {
        if (Submit!=null)
            Submit (eventData);
    }
}

/// <summary>
/// Extension methods on RectTransform, in three Add/Remove pairs, one per event-data type:
/// PointerEvents selects among the PointerEventData events, BaseEvents among the BaseEventData
/// ones, and AxisEvent maps to Move.
/// </summary>
public static class CanvasEventExtension
{
    /// <summary>
    /// Reuses the CanvasEvents already on the object or adds one. Unity's overloaded null
    /// comparison treats a destroyed component as null, so a new one is added in that case. Adding
    /// the component also adds the Image it requires, and on an active object its OnEnable then
    /// makes that Image transparent.
    /// </summary>
    static CanvasEvents GetCanvasEventScript (RectTransform rect)
    {
        var canvasEvents = rect.GetComponent<CanvasEvents> ();
        return canvasEvents != null ? canvasEvents : rect.gameObject.AddComponent<CanvasEvents> ();
    }

    /// <summary>
    /// Example: rect.AddHandler(PointerEvents.OnPointerClick, f) adds CanvasEvents if it is missing
    /// and appends f to PointerClick, so f then runs on every click on that rect.
    /// </summary>
    public static void AddHandler (this RectTransform rect, PointerEvents pointerEvent, UnityAction<PointerEventData> callback)
    {
        var canvasStuff = GetCanvasEventScript (rect);
            
        switch (pointerEvent)
        {
            case PointerEvents.OnBeginDrag:
                canvasStuff.BeginDrag += callback;
                break;
            case PointerEvents.OnDrag:
                canvasStuff.Drag += callback;
                break;
            case PointerEvents.OnDrop:
                canvasStuff.Drop += callback;
                break;
            case PointerEvents.OnEndDrag:
                canvasStuff.EndDrag += callback;
                break;
            case PointerEvents.OnInitializePotentialDrag:
                canvasStuff.InitializePotentialDrag += callback;
                break;
            case PointerEvents.OnPointerClick:
                canvasStuff.PointerClick += callback;
                break;
            case PointerEvents.OnPointerDown:
                canvasStuff.PointerDown += callback;
                break;
            case PointerEvents.OnPointerEnter:
                canvasStuff.PointerEnter += callback;
                break;
            case PointerEvents.OnPointerExit:
                canvasStuff.PointerExit += callback;
                break;
            case PointerEvents.OnPointerUp:
                canvasStuff.PointerUp += callback;
                break;
            case PointerEvents.OnScroll:
                canvasStuff.Scroll += callback;
                break;
            // Any PointerEvents value without a case above throws, and by then the component has
            // already been added. A case added to this switch needs its twin in RemoveHandler.
            default:
                throw new System.ArgumentOutOfRangeException ("pointerEvent", pointerEvent, null);
        }
    }

    /// <summary>
    /// Only looks up an existing component and returns quietly when there is none, so removing
    /// before any AddHandler neither adds components nor throws. Removing a delegate that was never
    /// added leaves the event unchanged. Removing one that was added twice removes one occurrence.
    /// </summary>
    public static void RemoveHandler (this RectTransform rect, PointerEvents pointerEvent, UnityAction<PointerEventData> callback)
    {
        var canvasStuff = rect.GetComponent<CanvasEvents> ();
        if (canvasStuff == null) return;
            
        switch (pointerEvent)
        {
            case PointerEvents.OnBeginDrag:
                canvasStuff.BeginDrag -= callback;
                break;
            case PointerEvents.OnDrag:
                canvasStuff.Drag -= callback;
                break;
            case PointerEvents.OnDrop:
                canvasStuff.Drop -= callback;
                break;
            case PointerEvents.OnEndDrag:
                canvasStuff.EndDrag -= callback;
                break;
            case PointerEvents.OnInitializePotentialDrag:
                canvasStuff.InitializePotentialDrag -= callback;
                break;
            case PointerEvents.OnPointerClick:
                canvasStuff.PointerClick -= callback;
                break;
            case PointerEvents.OnPointerDown:
                canvasStuff.PointerDown -= callback;
                break;
            case PointerEvents.OnPointerEnter:
                canvasStuff.PointerEnter -= callback;
                break;
            case PointerEvents.OnPointerExit:
                canvasStuff.PointerExit -= callback;
                break;
            case PointerEvents.OnPointerUp:
                canvasStuff.PointerUp -= callback;
                break;
            case PointerEvents.OnScroll:
                canvasStuff.Scroll -= callback;
                break;
            default:
                throw new System.ArgumentOutOfRangeException ("pointerEvent", pointerEvent, null);
        }
    }

    /// <summary>
    /// Same pattern for the BaseEventData events: select, deselect, submit and cancel. Unknown
    /// values throw after the component has been added.
    /// </summary>
    public static void AddHandler (this RectTransform rect, BaseEvents pointerEvent, UnityAction<BaseEventData> callback)
    {
        var canvasStuff = GetCanvasEventScript (rect);

        switch (pointerEvent)
        {
            case BaseEvents.OnSelect:
                canvasStuff.Select += callback;
                break;
            case BaseEvents.OnSubmit:
                canvasStuff.Submit += callback;
                break;
            case BaseEvents.OnCancel:
                canvasStuff.Cancel += callback;
                break;
            case BaseEvents.OnDeselect:
                canvasStuff.Deselect += callback;
                break;
            default:
                throw new System.ArgumentOutOfRangeException ("pointerEvent", pointerEvent, null);
        }
    }

    public static void RemoveHandler (this RectTransform rect, BaseEvents pointerEvent, UnityAction<BaseEventData> callback)
    {
        var canvasStuff = rect.GetComponent<CanvasEvents> ();
        if (canvasStuff == null) return;

        switch (pointerEvent)
        {
            case BaseEvents.OnSelect:
                canvasStuff.Select -= callback;
                break;
            case BaseEvents.OnSubmit:
                canvasStuff.Submit -= callback;
                break;
            case BaseEvents.OnCancel:
                canvasStuff.Cancel -= callback;
                break;
            case BaseEvents.OnDeselect:
                canvasStuff.Deselect -= callback;
                break;
            default:
                throw new System.ArgumentOutOfRangeException ("pointerEvent", pointerEvent, null);
        }
    }

    /// <summary>
    /// The pointerEvent value is never read: every call subscribes to Move, so any AxisEvent value
    /// behaves the same.
    /// </summary>
    public static void AddHandler (this RectTransform rect, AxisEvent pointerEvent, UnityAction<AxisEventData> callback)
    {
        var canvasStuff = GetCanvasEventScript (rect);

        canvasStuff.Move += callback;
    }

    /// <summary>
    /// Like the other RemoveHandler overloads, this does nothing when the rect has no CanvasEvents,
    /// and it always targets Move.
    /// </summary>
    public static void RemoveHandler (this RectTransform rect, AxisEvent pointerEvent, UnityAction<AxisEventData> callback)
    {
        var canvasStuff = rect.GetComponent<CanvasEvents> ();
        if (canvasStuff == null) return;

        canvasStuff.Move -= callback;
    }
}
