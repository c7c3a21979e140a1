/*
 * Destroys its own GameObject in its first Start call.
 */
using UnityEngine;

public class DestroyGameObject : MonoBehaviour {

  void Start() {

   Destroy( gameObject); 

  }

}
