// The host's part of the Unity player: it builds each scene the scripts load from the game's own
// components (scenes are not files here), steps frames under scripted input and prints what
// happens. It also stands in for the app store (every purchase answers unpaid) and the ad service.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays one scripted session in a fixed order (menu, then level, then runner) and prints what it
/// observes as lines starting with ==. The level phase works in the scene that the menu phase
/// opened.
/// </summary>
static class Program
{
    static void Main()
    {
        // Scene builders are registered by name and build index first, since every later step
        // loads or opens one of these scenes.
        Scenes.Register();

        // Every purchase request is answered at once as declined. That is what later sends the
        // level phase back to the menu at the paid checkpoint.
        GameConfig.purchaseDialogAction = () =>
        {
            Say("app store: the purchase is declined");
            GameConfig.PurchaseDialogFinish(false);
        };
        // Ad requests only print a line; nothing is shown and nothing waits on it.
        InGameUI0.showAD += (sender, args) => Say("ad service: an ad is shown");

        // PlayMenu ends by opening the first level, and PlayLevel reads GameManager.Instance from
        // that scene, so these two must run in this order. PlayRunner loads its own scene.
        PlayMenu();
        PlayLevel();
        PlayRunner();
    }

    /// <summary>
    /// Every observation shares the == prefix so it stands apart from other console output.
    /// </summary>
    static void Say(string line)
    {
        Console.WriteLine("== " + line);
    }

    // ---- Menu (build index 0) ----

    static MainMenu ShowMenu()
    {
        // Prints the menu's total time and, for each scenario node, whether its first ToEnable
        // object is active. The builder makes that object the level's finished mark. This is
        // called again after the level to show the saved progress.
        var menu = Object.FindObjectOfType<MainMenu>();
        Say("menu: total time left " + menu.totalTimeLeft.ToString("0.0"));
        foreach (var node in Object.FindObjectsOfType<ScenarioNode>())
        {
            Say("menu: " + node.LevelConfig.name + (node.ToEnable[0].activeSelf ? " finished" : " not finished"));
        }
        return menu;
    }

    static void PlayMenu()
    {
        // Loading is followed by one frame so the scene's components have started before anything
        // is read from them.
        Host.LoadScene("Menu");
        Host.Step();

        var menu = ShowMenu();

        // The controller choice is passed as a string and then printed back from ConfigUI to show
        // what it became.
        ConfigUI.Instance.SetControllerType("keyboard");
        Say("settings: controller " + ConfigUI.Instance.controllerType);

        var camera = Camera.main.transform;
        // A 200-pixel drag to the left with the mouse held, then three seconds for the camera to
        // settle, with its position printed before and after.
        Scenes.Drag(-200);
        Say("menu: dragged the camera to " + camera.position);
        Host.Run(3);
        Say("menu: the camera snapped to " + camera.position);

        // The tour is sampled partway, after 3.5 seconds, and again after 8 more seconds, by which
        // point it has ended.
        menu.PerformCreditsTour();
        Host.Run(3.5f);
        Say("menu: the credits tour passes " + camera.position);
        Host.Run(8);
        Say("menu: the credits tour ended at " + camera.position);

        // The 2.2 seconds after Open give the menu's opening sequence time to load the level that
        // PlayLevel then uses.
        Say("menu: opening " + Database.instance.LevelConfigs[0].name);
        Object.FindObjectsOfType<ScenarioNode>()[0].Open();
        Host.Run(2.2f);
    }

    // ---- Level "f1": three checkpoints, the ball, the clock ----

    static void PlayLevel()
    {
        var manager = GameManager.Instance;
        // Every later game state change is printed as it happens.
        manager.OnGameStateChange += state => Say("level: state " + state);
        // The countdown's private Text field is read by name and sampled once a second for three
        // seconds. The extra 1.5 seconds let the countdown finish before the clock is read.
        var countdown = Host.Get<Text>(Object.FindObjectOfType<Countdown>(), "m_Text");
        for (int n = 0; n < 3; n++)
        {
            Say("level: countdown shows " + countdown.text);
            Host.Run(1);
        }
        Host.Run(1.5f);
        Say("level: " + GameManager.currentLevelConfig.name + ", clock " + manager.timeLeft.ToString("0.0"));

        var ball = manager.ball;
        // Right arrow is held for half a second before the spin is read, and Space is held for
        // exactly two frames for the jump.
        Host.Press(KeyCode.RightArrow);
        Host.Run(0.5f);
        Host.Release(KeyCode.RightArrow);
        Say("level: rolling right, spin " + ball.m_Rigidbody.angularVelocity);
        Host.Press(KeyCode.Space);
        Host.Step();
        Host.Step();
        Host.Release(KeyCode.Space);
        Say("level: jumped, velocity " + ball.m_Rigidbody.velocity);

        // Contacts are raised by hand: the ball is moved onto the activator and the trigger entry
        // is sent directly. After that, the checkpoint's saved level config is printed.
        var first = manager.currentCheckpoint;
        var ballCollider = ball.GetComponent<SphereCollider>();
        ball.transform.position = first.activator.transform.position;
        Host.TriggerEnter(first.activator.GetComponent<Collider>(), ballCollider);
        Say("level: checkpoint reached, " + first.levelConfig.name + " saved with " + first.levelConfig.totalTimeLeft.ToString("0.0") + " s, finished " + first.levelConfig.finalized);
        // Three seconds let the door's move finish before its private transform is read.
        Host.Run(3);
        Say("level: the door moved to " + Host.Get<Transform>(first.door, "doorTransform").position);
        // Passing the deactivator moves the game on to the next level config, shown by the new
        // current level name and clock.
        Host.TriggerEnter(first.deactivator.GetComponent<Collider>(), ballCollider);
        Say("level: now in " + GameManager.currentLevelConfig.name + ", clock " + manager.timeLeft.ToString("0.0"));

        // Here the bonus object, not the ball, enters the kill zone. One frame later, every Text
        // whose name ends in (Clone), that is an instantiated copy, is listed together with the
        // clock.
        var bonus = Object.FindObjectOfType<BonusTime>();
        Host.TriggerEnter(GameObject.Find("Kill zone").GetComponent<Collider>(), bonus.GetComponent<Collider>());
        Host.Step();
        Say("level: bonus popup " + string.Join(", ", Object.FindObjectsOfType<Text>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.text)) + ", clock " + manager.timeLeft.ToString("0.0"));

        // After eight seconds the ball itself falls into the kill zone. Retry plus six seconds of
        // play come before its position is printed.
        Host.Run(8);
        Host.TriggerEnter(GameObject.Find("Kill zone").GetComponent<Collider>(), ballCollider);
        Say("level: the ball fell into the kill zone");
        manager.Retry();
        Host.Run(6);
        Say("level: retried, clock " + manager.timeLeft.ToString("0.0") + ", ball back at " + ball.transform.position);

        // The paused flag is printed between two toggles that use opposite arguments.
        manager.TogglePause(false);
        Say("level: paused " + manager.paused);
        manager.TogglePause(true);

        // Runs one second past the remaining clock so that it reaches zero; with 42.3 seconds
        // left, this runs 43.3 seconds.
        Host.Run(manager.timeLeft + 1, 0.1f);
        Say("level: the clock ran out, " + manager.timeLeft.ToString("0.0"));

        // After a retry the second checkpoint is reached. Its level is the paid one, the purchase
        // hook declines it, and ShowMenu then reports the menu's state.
        manager.Retry();
        Host.Run(6);
        var second = manager.currentCheckpoint;
        Host.TriggerEnter(second.activator.GetComponent<Collider>(), ballCollider);
        Host.Run(3);
        Say("level: refused the paid level, back in the menu");
        ShowMenu();
    }

    // ---- The runner ("load", "menufree") ----

    static void PlayRunner()
    {
        Say("runner: loading");
        // The load scene is built by BuildRunner. The 6.1 seconds give the game controller time to
        // spawn before houses and enemies are counted by name prefix.
        Host.LoadScene("load");
        Host.Run(6.1f);
        Say("runner: spawned " + Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("House")) + " houses and " + Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Enemy")) + " enemies");

        var player = Object.FindObjectOfType<PlayerController>();
        var playerCollider = player.GetComponent<Collider>();
        // A ground contact is sent both before the jump button is clicked and after it, so the
        // player has touched ground on either side of the jump.
        Host.CollisionEnter(playerCollider, GameObject.Find("groundCollider").GetComponent<Collider>(), Vector3.zero);
        Scenes.Click("JumpBtn");
        Say("runner: jumped, health " + PlayerController.playerHealthCount + ", state " + PlayerController.presentPlayerState);
        Host.CollisionEnter(playerCollider, GameObject.Find("groundCollider").GetComponent<Collider>(), Vector3.zero);

        // Coin and kunai pickups are made as fresh trigger colliders, the coin tagged Coins, and
        // the player enters both. One frame later the coins and the kunai count are read.
        var coin = Scenes.Trigger("Coin", "Coins");
        Host.TriggerEnter(coin, playerCollider);
        Host.TriggerEnter(Scenes.Trigger("KunaiPickUp", "Untagged"), playerCollider);
        Host.Step();
        Say("runner: coins " + InGameUI0.staticInstance.coins + ", kunai " + player.numberOfKunai);

        // N is held for one frame to throw. After half a second, the remaining kunai and the
        // thrown copies named Kunai(Clone) are counted.
        Host.Press(KeyCode.N);
        Host.Step();
        Host.Release(KeyCode.N);
        Host.Run(0.5f);
        Say("runner: threw a kunai, " + player.numberOfKunai + " left, " + Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Kunai(Clone)")) + " flying");

        // Pause and resume are clicked through their on-screen buttons, and the time scale is
        // printed after each.
        Scenes.Click("PauseBtn");
        Host.Step();
        Say("runner: paused, time scale " + Time.timeScale);
        Scenes.Click("ResumeBtn");
        Host.Step();
        Say("runner: resumed, time scale " + Time.timeScale);

        // The player is made to touch a new Enemy trigger. Four seconds later, the score board's
        // visibility and the stored high score are printed.
        Host.TriggerEnter(Scenes.Trigger("Enemy", "Untagged"), playerCollider);
        Host.Run(4);
        Say("runner: the player died; score board shown " + InGameUI0.staticInstance.scoreBoardMenu.activeSelf + ", high score " + PlayerPrefs.GetInt("high"));
    }
}
