using System.Reflection;
using UnityEngine;

// A fresh world for each test: the engine stand-in's world reset, the start's scenes registered,
// and the game's static state as a new run of the player has it.
public abstract class World
{
    protected World()
    {
        Host.Reset();
        Scenes.Register();
        GameManager.currentLevelConfig = null;
        GameConfig.purchaseDialogAction = null;
        InGameUI0.showAD = null;
        Lean.LeanTouch.OnFingerDrag = Lean.LeanTouch.OnFingerUp = null;
        Lean.LeanTouch.Fingers.Clear();
        foreach (var field in new[] { typeof(Checkpoint).GetField("OnPlayerEnter", BindingFlags.NonPublic | BindingFlags.Static), typeof(Checkpoint).GetField("OnPlayerExit", BindingFlags.NonPublic | BindingFlags.Static), typeof(GameConfig).GetField("OnPurchaseDialogFinish", BindingFlags.NonPublic | BindingFlags.Static) })
        {
            field.SetValue(null, null);
        }
    }
}
