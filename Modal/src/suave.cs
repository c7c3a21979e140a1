/*
 * Moves the object 0.05 along x and back in an endless linear ping-pong.
 */
using UnityEngine;

public class suave : MonoBehaviour {
void Start() {
iTween.MoveBy(gameObject, iTween.Hash("x", 0.05, "easeType", "linear",
               "loopType", "pingPong", "delay", 0));
}
}
