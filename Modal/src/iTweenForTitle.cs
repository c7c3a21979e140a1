using UnityEngine;

public class iTweenForTitle : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Scales to 12x5x5 over half a second and back, looping.
        iTween.ScaleTo(gameObject,iTween.Hash(
            "scale",new Vector3(12,5,5),
            "time",0.5f,
            "loopType",iTween.LoopType.pingPong));
	}
	
	// Update is called once per frame
	void Update () {
      
	}
}
