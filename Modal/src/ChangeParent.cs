/*
 * While the object tagged Player is inside this trigger, it becomes a child of this object and
 * moves with it, and it is detached when it leaves.
 */
using UnityEngine;

public class ChangeParent : MonoBehaviour {
	public GameObject player1;
	void Start () {
		player1=GameObject.FindGameObjectWithTag("Player");
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject == player1) player1.transform.parent=transform;
	}
	
	void OnTriggerExit (Collider other) {
		if (other.gameObject == player1) player1.transform.parent=null;
	}

 
}
