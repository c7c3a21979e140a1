/*
 * Moves a door transform on the Y axis between the heights of a closed and an opened marker. The
 * isOpen setter only forwards real changes to SetState, which tweens the door while playing and
 * snaps it into place in the editor. Gizmos preview the door meshes at both markers, in red for
 * closed and green for open, and draw the current state 10% larger.
 */
using DG.Tweening;
using UnityEngine;
using UnityQuery;

public class Door : BaseBehaviour
{
    [SerializeField]
    Transform doorTransform;

    public bool isOpen
    {
        get { return m_isOpen; }
        // Assigning a value equal to the current one does nothing.
        set
        {
            if (value == m_isOpen)
            {
                return;
            }

            m_isOpen = value;
            SetState(value);
        }
    }

    [SerializeField]
    [OnValueChangeAttribute("SetState", true)]
    bool m_isOpen;

    [Space]
    [SerializeField]
    Transform closedPosition;
    [SerializeField]
    Transform openedPosition;

    [SerializeField]
    float movimentSpeed = 6;

    [SerializeField]
    bool showGizmos = true;

    void OnValidate()
    {
        // Clamps negative speeds to zero.
        movimentSpeed = Mathf.Max(movimentSpeed, 0);
    }

    void SetState(bool open)
    {
        // At runtime the change is animated; outside play mode the door jumps straight to the
        // marker so the scene view shows the result.
        if (Application.isPlaying)
        {
            if (open)
            {
                Open();
            }
            else
            {
                Close();
            }
        }
        else if (doorTransform)
        {
            // Each direction is applied only when its marker is assigned, so a missing marker
            // leaves the door where it is.
            if (open && openedPosition)
            {
                doorTransform.position = openedPosition.position;
            }
            else if (!open && closedPosition)
            {
                doorTransform.position = closedPosition.position;
            }
        }
    }

    void OnDrawGizmos()
    {
        if (!showGizmos || doorTransform == null)
        {
            return;
        }

        MeshFilter[] renderer = doorTransform.GetComponentsInChildren<MeshFilter>();

        if (closedPosition != null)
        {
            Gizmos.color = Color.red.WithAlpha(0.5f);

            foreach (var r in renderer)
            {
                Vector3 position;

                if (r.transform == doorTransform)
                {
                    position = closedPosition.position;
                }
                else
                {
                    // A child is placed at the marker plus its localPosition, converted through
                    // its own transform as a direction.
                    position = r.transform.TransformVector(r.transform.localPosition) + closedPosition.position;
                }

                // The closed preview is drawn 10% larger while the door is closed, which shows the
                // current state.
                Vector3 scale = isOpen ? r.transform.lossyScale : r.transform.lossyScale * 1.1f;

                Gizmos.DrawMesh(r.sharedMesh, position, r.transform.rotation, scale);
            }
        }

        if (openedPosition != null)
        {
            Gizmos.color = Color.green.WithAlpha(0.5f);

            foreach (var r in renderer)
            {
                Vector3 position;

                if (r.transform == doorTransform)
                {
                    position = openedPosition.position;
                }
                else
                {
                    position = r.transform.TransformVector(r.transform.localPosition) + openedPosition.position;
                }

                Vector3 scale = !isOpen ? r.transform.lossyScale : r.transform.lossyScale * 1.1f;
                Gizmos.DrawMesh(r.sharedMesh, position, r.transform.rotation, scale);
            }
        }
    }

    public void Open()
    {
        if (doorTransform && openedPosition)
        {
            // SetSpeedBased makes movimentSpeed a rate in units per second instead of a duration:
            // a 3 unit drop at speed 6 takes 0.5 seconds. Only Y changes, and snapping is off.
            doorTransform.DOMoveY(openedPosition.position.y, movimentSpeed, false).SetSpeedBased();
        }
    }

    public void Close()
    {
        if (doorTransform && closedPosition)
        {
            doorTransform.DOMoveY(closedPosition.position.y, movimentSpeed, false).SetSpeedBased();
        }
    }
}
