using UnityEngine;
using UnityEngine.Events;

public class EscapeAction : MonoBehaviour
{
    public UnityEvent OnEscape; //List of functions TO CALL when the user exits

    void Update()
    {
        // Acts when the key is released, so holding Escape triggers it once.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // If the user presses ESC
            OnEscape.Invoke();
        }
    }
}
