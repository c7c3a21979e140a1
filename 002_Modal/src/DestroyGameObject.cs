using UnityEngine;

public class DestroyGameObject : MonoBehaviour {

  void start() {

   // Destroying the GameObject also removes all of its children.
   Destroy( gameObject); 

  }

}
