/*
 * Spins the object about its local up axis at Velocidade degrees per second.
 */
using UnityEngine;

public class GirarBase : MonoBehaviour {

public float Velocidade;
	void Update () {
		transform.Rotate(Vector3.up * (Time.deltaTime*Velocidade));
	}
}
