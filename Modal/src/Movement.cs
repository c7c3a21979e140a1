using UnityEngine;

public class Movement : MonoBehaviour {
    private Vector3 nMovement;
    // Use this for initialization
    void Start ()
    {
        nMovement = new Vector3(3, 3, 3);
    }
	
    // Update is called once per frame
    void Update ()
    {
        // Moves 3 units per second on each local axis. At 60 fps that is about 0.05 per frame.
        transform.Translate(nMovement * Time.deltaTime);
    }
}
