// Stand-in for the Trigger3D component: raises OnEnter with each collider that enters its trigger.
using UnityEngine;
using UnityEngine.Events;

public class Trigger3D : MonoBehaviour
{
    public UnityEvent<Collider> OnEnter = new UnityEvent<Collider>();

    void OnTriggerEnter(Collider other) => OnEnter.Invoke(other);
}
