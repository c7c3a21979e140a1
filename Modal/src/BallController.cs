/*
 * Base for input controllers: finds the ball and game manager once in Start and exposes
 * canControl, which decides whether input may drive the ball.
 */
using Foundation.Databinding;
using UnityEngine;

public abstract class BallController : ObservableBehaviour {

    protected GameManager gameManager;
    protected Ball ball;
    
    [Expose]
    protected bool canControl {
        get {
            if (ball == null) {
                return false;
            }

            if (gameManager == null) {
                return true;
            }
            
            if (gameManager.paused) {
                return false;
            }

            return gameManager.state == GameState.Running ||  gameManager.state == GameState.InCheckpoint;
        }
    }

    /// <summary>
    /// Subclasses overriding Start must call base.Start, or ball stays null and canControl stays
    /// false.
    /// </summary>
    protected virtual void Start() {
        ball = FindObjectOfType<Ball>();
        gameManager = GameManager.Instance;
    }
}
