/*
 * Steers the ball from device tilt on mobile or from the Horizontal and Vertical axes elsewhere,
 * and jumps on a press in a touch region. The vertical rest point and a sensitivity factor are
 * kept in PlayerPrefs, cached in fields on first read, and exposed for data binding. Calibrate
 * records the current vertical reading as the rest point, so holding the device that way produces
 * no forward motion.
 */
using Foundation.Databinding;
using UnityEngine;
using UnityEngine.EventSystems;

public class TiltController : BallController
{
    [SerializeField]
    private RectTransform touchRegion;

    /// <summary>
    /// Null until first read, so PlayerPrefs is read once per instance; the setters overwrite the
    /// cache directly.
    /// </summary>
    private float? m_VerticalThresholdCache;
    private float? m_tiltSensibilityCache;

    [Expose]
    public float horizontalTilt { get; private set; }

    [Expose]
    public float verticalTilt { get; private set; }

    [Expose]
    public float verticalThreshold
    {
        get {
            // Defaults to 0 when never calibrated, so raw vertical input is used unchanged.
            m_VerticalThresholdCache = m_VerticalThresholdCache ?? PlayerPrefs.GetFloat("verticalThreshold");
            return m_VerticalThresholdCache.Value;
        }
        set {
            m_VerticalThresholdCache = value;
            PlayerPrefs.SetFloat("verticalThreshold", value);
            NotifyProperty("verticalThreshold", value);
        }
    }

    [Expose]
    public float tiltSensibility
    {
        get {
            // Defaults to 1, leaving input unscaled.
            m_tiltSensibilityCache = m_tiltSensibilityCache ?? PlayerPrefs.GetFloat("tiltSensibility", 1);
            return m_tiltSensibilityCache.Value;
        }
        set {
            m_tiltSensibilityCache = value;
            PlayerPrefs.SetFloat("tiltSensibility", value);
            NotifyProperty("tiltSensibility", value);
        }
    }

    protected override void Start()
    {
        base.Start();

        touchRegion.AddHandler(PointerEvents.OnPointerDown, TouchRegion_OnClick);
    }

    private void Update()
    {
        if (!canControl)
        {
            return;
        }

        float vertical, horizontal;
        if (Application.isMobilePlatform)
        {
            horizontal = Input.acceleration.x;
            vertical = Input.acceleration.y - verticalThreshold;
        }
        else
        {
            horizontal = Input.GetAxis("Horizontal");
            vertical = Input.GetAxis("Vertical") - verticalThreshold;
        }

        vertical *= tiltSensibility;
        horizontal *= tiltSensibility;

        // Only positive vertical input above 0.1 is doubled after scaling: reading -0.3, threshold
        // -0.5 and sensitivity 1.5 give 0.3, then 0.6.
        if(vertical > 0.1f)
        {
            vertical *= 2;
        }

        verticalTilt = vertical;
        horizontalTilt = horizontal;

        ball.Move(horizontalTilt, verticalTilt);
    }

    private void TouchRegion_OnClick(PointerEventData arg0)
    {
        if (canControl && ball)
        {
            ball.Jump();
        }
    }

    public void Calibrate()
    {
        verticalThreshold = Application.isMobilePlatform ? Input.acceleration.y : Input.GetAxis("Vertical");
    }
}
