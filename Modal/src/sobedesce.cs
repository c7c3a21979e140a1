/*
 * Pushes the object up once at start, then each frame tilts it to Euler angles (1,0,0) while
 * falling and (0,0,0) while rising, comparing y with the previous frame.
 */
using UnityEngine;

public class sobedesce : MonoBehaviour {
	float posicaoY;
	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody>().AddForce (transform.up * 400);
		posicaoY = transform.position.y;
	}
	void Update () {
		if (posicaoY > transform.position.y) {
			transform.eulerAngles = new Vector2(1,0);
		} else if (posicaoY < transform.position.y){
			transform.eulerAngles =  new Vector2(0,0);
		}
		posicaoY = transform.position.y;
	}
}
