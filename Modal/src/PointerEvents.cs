/// <summary>
/// The events CanvasEventExtension subscribes by value.
/// </summary>
public enum PointerEvents
{
    OnBeginDrag,
    OnDrag,
    OnDrop,
    OnEndDrag,
    OnInitializePotentialDrag,
    OnPointerClick,
    OnPointerDown,
    OnPointerEnter,
    OnPointerExit,
    OnPointerUp,
    OnScroll
}

public enum BaseEvents
{
    OnSelect,
    OnSubmit,
    OnCancel,
    OnDeselect
}

public enum AxisEvent
{
    OnMove
}
