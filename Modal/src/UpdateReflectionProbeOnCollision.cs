/*
 * Re-renders the attached reflection probe each time this object's collider is hit, so its
 * reflections refresh only on collisions.
 */
using UnityEngine;

[RequireComponent(typeof(ReflectionProbe))]
public class UpdateReflectionProbeOnCollision : MonoBehaviour
{
    ReflectionProbe probe;

    public void Awake()
    {
        probe = GetComponent<ReflectionProbe>();
    }

    public void OnCollisionEnter(Collision col)
    {
        probe.RenderProbe();
    }
}
