/*
 * Turns drags on an on-screen thumbstick into a two-axis input that moves the ball, and a press in
 * a separate touch region into a jump. The drag handlers write the shared axis value and Update
 * reads it each frame. Because of this, the ball keeps moving with the last stick offset until the
 * drag ends and axis is reset to zero. An optional direction indicator follows the stick, rotates
 * toward the drag direction and slides back when the stick is released.
 */
using System;
using DG.Tweening;
using Foundation.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityQuery;
using Debug = UnityEngine.Debug;

public class AnalogicController : BallController {

    [Header("Analogico"),SerializeField]
    private RectTransform thumbstick;

    [Header("Direction indicator")]
    [Tooltip("Quando o jogador controlar o Analogico para movimentar a algum lado, esse objeto será usado como indicador para mostra-lo sobre qual lado ele está mandando a esfera ir")]
    [SerializeField, Name("Indicador de direção")]
    private RectTransform shadow;

    [Header("Jump"), SerializeField]
    private RectTransform touchRegion;
    /// <summary>
    /// Rest position of the stick, captured once in Start; every drag offset and both return tweens
    /// are measured from it.
    /// </summary>
    private Vector3 startPosition;
    /// <summary>
    /// Maximum stick travel, and also the divisor that scales the offset into axis components
    /// between -1 and 1.
    /// </summary>
    [SerializeField, Name("Range")]
    private float dragRange = 100;

    [Tooltip("O quão longe o indicador deve sair de trás do analogico")]
    [SerializeField, Name("Range")]
    private float shadowRange = 5.4f;
    public Vector2 axis { get; private set; }

    protected override void Start() {
        base.Start();
        startPosition = thumbstick.position;

        touchRegion.AddHandler(PointerEvents.OnPointerDown, TouchRegion_OnPointerDown);
        thumbstick.AddHandler(PointerEvents.OnBeginDrag, Thumbstick_OnBeginDrag);
        thumbstick.AddHandler(PointerEvents.OnDrag, Thumbstick_OnDrag);
        thumbstick.AddHandler(PointerEvents.OnEndDrag, Thumbstick_OnEndDrag);
    }

    private void Update() {
        // axis keeps its value between drag events, so the ball keeps moving every frame while the
        // stick is held still.
        if (canControl) {
            ball.Move(axis.x, axis.y);
        }
    }

    private void TouchRegion_OnPointerDown(PointerEventData arg) {
        if (canControl && ball) {
            ball.Jump();
        }
    }

    private void Thumbstick_OnBeginDrag(PointerEventData eventData) {
        if(shadow != null) {
            var shadowPointer = shadow.GetChild(0).GetComponent<RectTransform>();
            // Slides the indicator's first child outward along its local X so it shows past the
            // stick; shadow must have at least one child.
            shadowPointer.DOLocalMoveX(shadowRange, 0.1f);
        }
    }

    private void Thumbstick_OnDrag(PointerEventData eventData) {
        Vector3 dragVec = new Vector3(eventData.position.x - startPosition.x, eventData.position.y - startPosition.y);
        // Clamping the offset to dragRange keeps the stick inside a circle; with range 100, a drag
        // 300 px to the right places it 100 px right.
        thumbstick.position = Vector3.ClampMagnitude(dragVec, dragRange) + startPosition;
        // Dividing by dragRange scales the offset: (60, 80) gives axis (0.6, 0.8), and the clamped
        // (100, 0) gives (1, 0).
        float x = (thumbstick.position.x - startPosition.x) / dragRange;
        float y = (thumbstick.position.y - startPosition.y) / dragRange;
        axis = new Vector2(x, y);

        if (shadow != null) {
            // For axis (0.6, 0.8) the indicator is turned to about 53 degrees.
            float angle = Mathf.Atan2(axis.y, axis.x) * Mathf.Rad2Deg;
            shadow.position = thumbstick.position;
            shadow.eulerAngles = shadow.eulerAngles.WithZ(angle);
        }
    }

    private void Thumbstick_OnEndDrag(PointerEventData eventData) {
        // SetUpdate(true) makes this tween ignore Time.timeScale, so the stick recenters even
        // while time is scaled to zero.
        thumbstick.DOMove(startPosition, 0.1f).SetUpdate(true);

        if (shadow != null) {
            shadow.DOMove(startPosition, 0.1f);
            var shadowPointer = shadow.GetChild(0).GetComponent<RectTransform>();
            shadowPointer.DOLocalMove(Vector3.zero, 0.1f);
        }

        // Zeroing axis stops Update from moving the ball once the drag ends.
        axis = Vector2.zero;
    }
}
