/*
 * Each frame while control is allowed, moves the ball from raw axes and jumps on Space.
 */
using UnityEngine;

public class KeyboardController : BallController {

    private void Update() {
        if (!canControl) {
            return;
        }

        ball.Move(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

        if (Input.GetKeyDown(KeyCode.Space)) {
            ball.Jump();
        }
    }
}
