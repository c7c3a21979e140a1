/*
 * Empty Animator state behaviour that overrides no callbacks.
 */
using UnityEngine;

public class stop : StateMachineBehaviour {
}
