/*
 * Plays whole levels and menu flows on the stub engine. Play picks a level config, loads scene f1
 * and runs past the start countdown. Tests then feed keys, drag and pointer events, accelerometer
 * values and trigger entries through Host. They check GameManager state, ball physics,
 * checkpoints, purchase handling and saved level data. Stick and Tilt build on-screen controls
 * inside Host.Build and run one frame before returning. Level configs, PlayerPrefs and static
 * flags such as GameConfig.purchaseDialogAction and Host.isMobilePlatform are set directly by the
 * tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    /// <summary>
    /// The config is set before the scene loads. Level 0 leaves currentLevelConfig as it is. The
    /// 3.1 second run clears the countdown: ClockAndCountdown expects Initializing at 2.9 seconds
    /// and Running at 3.1.
    /// </summary>
    static GameManager Play(int level = 0)
    {
        if (level > 0) GameManager.currentLevelConfig = Database.instance.LevelConfigs[level];
        Host.LoadScene("f1");
        Host.Run(3.1f);
        return GameManager.Instance;
    }

    static Collider Col(Component c) => c.GetComponent<Collider>();
    static Collider Kill() => GameObject.Find("Kill zone").GetComponent<Collider>();

    static AnalogicController Stick(out RectTransform stick, out RectTransform touch)
    {
        AnalogicController a = null;
        RectTransform s = null, t = null;
        Host.Build(() =>
        {
            a = Scenes.Add<AnalogicController>("Stick");
            // The thumb starts at (100, 100). Drags are measured from there, with a radius of 100.
            // A drag to (150, 100) gives axis (0.5, 0), and one to (350, 100) is held at (200,
            // 100) with axis (1, 0).
            s = Scenes.Add<RectTransform>("Thumb", null, new Vector3(100, 100, 0));
            t = Scenes.Add<RectTransform>("Touch");
            Host.Set(a, "thumbstick", s);
            Host.Set(a, "touchRegion", t);
        });
        Host.Step();
        (stick, touch) = (s, t);
        return a;
    }

    static TiltController Tilt()
    {
        TiltController c = null;
        Host.Build(() => Host.Set(c = Scenes.Add<TiltController>("Tilt"), "touchRegion", Scenes.Add<RectTransform>("Touch")));
        Host.Step();
        return c;
    }

    /// <summary>
    /// Pointer data with no event system and only a screen position, which is all the drag and
    /// pointer handlers here are given.
    /// </summary>
    static PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

    [Fact]
    public void ClockAndCountdown()
    {
        Host.LoadScene("f1");
        var m = GameManager.Instance;
        Host.Run(2.9f);
        Assert.Equal(GameState.Initializing, m.state);
        // The timer stays at 60 while Initializing. One second of Running is expected to leave it
        // between 58.8 and 59.1, and running out of time ends in Gameover.
        Assert.Equal(60, m.timeLeft);
        Host.Run(0.2f);
        Assert.Equal(GameState.Running, m.state);
        Host.Run(1);
        Assert.InRange(m.timeLeft, 58.8f, 59.1f);
        Host.Run(60, 0.1f);
        Assert.Equal(GameState.Gameover, m.state);
    }

    [Fact]
    public void Keyboard()
    {
        var rb = Play().ball.m_Rigidbody;
        Host.Press(KeyCode.RightArrow);
        Host.Run(0.1f);
        Assert.True(rb.angularVelocity.z < 0);
        // At height 9, a held Space must leave vertical velocity at 0. Back at height 1, Space is
        // released and pressed again, and the jump must set vertical velocity to 20.
        rb.transform.position = new Vector3(0, 9, 0);
        Host.Press(KeyCode.Space);
        Host.Run(0.6f);
        Assert.Equal(0, rb.velocity.y);
        rb.transform.position = Vector3.up;
        Host.Release(KeyCode.Space);
        Host.Step();
        Host.Press(KeyCode.Space);
        Host.Step();
        Assert.Equal(20, rb.velocity.y);
    }

    [Fact]
    public void Thumbstick()
    {
        var rb = Play().ball.m_Rigidbody;
        var a = Stick(out var s, out var t);
        var c = s.GetComponent<CanvasEvents>();
        c.OnBeginDrag(At(150, 100));
        c.OnDrag(At(150, 100));
        Assert.Equal(new Vector2(0.5f, 0), a.axis);
        Host.Run(0.1f);
        Assert.True(rb.angularVelocity.z < 0);
        c.OnEndDrag(At(150, 100));
        Assert.Equal(Vector2.zero, a.axis);
        // A pointer down on the touch region must jump with the same velocity of 20 that Space
        // gives.
        t.GetComponent<CanvasEvents>().OnPointerDown(At(0, 0));
        Assert.Equal(20, rb.velocity.y);
    }

    [Fact]
    public void TiltControl()
    {
        var rb = Play().ball.m_Rigidbody;
        // The sensitivity is stored before Tilt() creates the controller. The left arrow then
        // gives −1 × 1.5 = −1.5, and acceleration (0.5, 0.05) gives 0.75 and 0.075.
        PlayerPrefs.SetFloat("tiltSensibility", 1.5f);
        var c = Tilt();
        Host.Press(KeyCode.LeftArrow);
        Host.Step();
        Assert.Equal(-1.5f, c.horizontalTilt);
        Host.Release(KeyCode.LeftArrow);
        Host.isMobilePlatform = true;
        Host.SetAcceleration(new Vector3(0.5f, 0.05f, 0));
        Host.Run(0.1f);
        Assert.Equal(0.75f, c.horizontalTilt);
        Assert.Equal(0.075f, c.verticalTilt, 4);
        Assert.True(rb.angularVelocity.z < 0);
    }

    [Fact]
    public void DeathAndFinish()
    {
        var m = Play();
        bool end = false;
        m.ball.onReachEnd.AddListener(() => end = true);
        // The Finish trigger must raise onReachEnd but keep the game Running. Only the kill zone
        // switches it to Gameover.
        Host.TriggerEnter(Scenes.Trigger("End", "Finish"), Col(m.ball));
        Assert.True(end);
        Assert.Equal(GameState.Running, m.state);
        Host.TriggerEnter(Kill(), Col(m.ball));
        Assert.Equal(GameState.Gameover, m.state);
    }

    [Fact]
    public void Checkpoints()
    {
        var m = Play();
        var c = m.currentCheckpoint;
        var l = Database.instance.LevelConfigs;
        // Entering the activator must finalize config 0 and copy the current timeLeft into its
        // totalTimeLeft. After 3 seconds the door mesh is at height 6.
        Host.TriggerEnter(Col(c.activator), Col(m.ball));
        Assert.True(l[0].finalized);
        float t = l[0].totalTimeLeft;
        Assert.Equal(m.timeLeft, t);
        Host.Run(3);
        Assert.Equal(6, Host.Get<Transform>(c.door, "doorTransform").position.y);
        // A second activator entry must not overwrite the saved total. The deactivator moves play
        // to config 1 and the next checkpoint without leaving Running.
        Host.TriggerEnter(Col(c.activator), Col(m.ball));
        Assert.Equal(t, l[0].totalTimeLeft);
        Host.TriggerEnter(Col(c.deactivator), Col(m.ball));
        Assert.Same(l[1], GameManager.currentLevelConfig);
        Assert.Same(c.nextCheckpoint, m.currentCheckpoint);
        Assert.Equal(GameState.Running, m.state);
    }

    [Fact]
    public void LastCheckpointToMenu()
    {
        // With config 2, the activator must start a scene transition that reaches the main menu
        // within 3 seconds.
        var m = Play(2);
        Host.TriggerEnter(Col(m.currentCheckpoint.activator), Col(m.ball));
        Assert.NotNull(Object.FindObjectOfType<SceneTransition>());
        Host.Run(3);
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void PlayAgainFromMenu()
    {
        int asked = 0;
        GameConfig.purchaseDialogAction = () => asked++;
        GameManager m = null;
        // The first round enters from the Menu scene and the second through QuitToMainMenu. Both
        // open the first ScenarioNode, and each must reach config 1 after its first checkpoint.
        for (int play = 0; play < 2; play++)
        {
            if (m) m.QuitToMainMenu();
            else Host.LoadScene("Menu");
            Host.Step();
            Object.FindObjectsOfType<ScenarioNode>()[0].Open();
            Host.Run(5.6f);
            m = GameManager.Instance;
            var c = m.currentCheckpoint;
            Host.TriggerEnter(Col(c.activator), Col(m.ball));
            Host.TriggerEnter(Col(c.deactivator), Col(m.ball));
            Assert.Same(Database.instance.LevelConfigs[1], GameManager.currentLevelConfig);
            Assert.Same(c.nextCheckpoint, m.currentCheckpoint);
        }
        Host.Step();
        // Only this activation, at config 1's checkpoint, is expected to open the purchase dialog,
        // so the count is 1 across both rounds.
        Host.TriggerEnter(Col(m.currentCheckpoint.activator), Col(m.ball));
        Assert.Equal(1, asked);
    }

    [Fact]
    public void PaidLevelDeclined()
    {
        // The dialog answers no at once. Time must then run at scale 1, the next checkpoint stays
        // inactive, the menu loads within 3 seconds and nothing counts as purchased.
        GameConfig.purchaseDialogAction = () => GameConfig.PurchaseDialogFinish(false);
        var m = Play(1);
        var c = m.currentCheckpoint;
        Host.TriggerEnter(Col(c.activator), Col(m.ball));
        Assert.Equal(1, Time.timeScale);
        Assert.False(c.nextCheckpoint.gameObject.activeSelf);
        Host.Run(3);
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Assert.False(GameConfig.purchased);
    }

    [Fact]
    public void RetryRewinds()
    {
        var m = Play();
        var b = m.ball;
        var bonus = Object.FindObjectOfType<BonusTime>();
        b.transform.position = new Vector3(0, 1, 10);
        bonus.transform.position = new Vector3(2, 3, 20);
        Host.Run(0.6f);
        Host.TriggerEnter(Kill(), Col(b));
        m.Retry();
        Assert.Equal(GameState.Restarting, m.state);
        Host.Run(2);
        Assert.Equal(GameState.Initializing, m.state);
        // The ball returns to (0, 1, 0) after being moved to z 10. The bonus, moved to z 20, is
        // expected at z 10, shifted back by the same 10 units.
        Assert.Equal(Vector3.up, b.transform.position);
        Assert.Equal(new Vector3(2, 3, 10), bonus.transform.position);
        Assert.Equal(60, m.timeLeft);
        Host.Run(3.1f);
        Assert.Equal(GameState.Running, m.state);
    }

    [Fact]
    public void BonusTimePopup()
    {
        var m = Play();
        var bonus = Col(Object.FindObjectOfType<BonusTime>());
        float t = m.timeLeft;
        // Three entries by the bonus collider, one on Ground and two in the kill zone, must add 30
        // seconds in total, not 90. They spawn one cloned text showing +30, which is gone after 3
        // seconds.
        Host.TriggerEnter(Col(GameObject.Find("Ground").transform), bonus);
        Host.TriggerEnter(Kill(), bonus);
        Host.TriggerEnter(Kill(), bonus);
        Assert.Equal(t + 30, m.timeLeft);
        var pop = Object.FindObjectsOfType<Text>().Single(x => x.name.EndsWith("(Clone)"));
        Assert.Equal("+30", pop.text);
        Host.Run(3);
        Assert.False(pop);
    }

    [Fact]
    public void Pause()
    {
        var m = Play();
        var rb = m.ball.m_Rigidbody;
        float t = m.timeLeft;
        // An argument of false pauses. Time scale drops to 0, a Space press does not jump, and the
        // timer holds. An argument of true resumes at scale 1.
        m.TogglePause(false);
        Assert.Equal(0, Time.timeScale);
        Assert.True(m.paused);
        Host.Press(KeyCode.Space);
        Host.Run(0.1f);
        Assert.Equal(0, rb.velocity.y);
        Assert.Equal(t, m.timeLeft);
        m.TogglePause(true);
        Assert.Equal(1, Time.timeScale);
        Assert.False(m.paused);
    }

    [Fact]
    public void QuitToMenu()
    {
        Play().QuitToMainMenu();
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Host.LoadScene("f1");
        Time.timeScale = 0;
        // From InGameUI, the time scale must be back to 1 right after the call, before any frame
        // runs.
        InGameUI.Instance.QuitToMainMenu();
        Assert.Equal(1, Time.timeScale);
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void DoorMoves()
    {
        Door d = null;
        Transform t = null;
        Host.Build(() =>
        {
            d = Scenes.Add<Door>("Door");
            // The mesh sits at x 5 while the closed and opened markers sit at x 0. The door is
            // expected to move it by their height difference only, from (5, 0, 0) to (5, 6, 0)
            // over about a second, and back on Close.
            t = Scenes.Add<Transform>("Mesh", d.transform, new Vector3(5, 0, 0));
            Host.Set(d, "doorTransform", t);
            Host.Set(d, "closedPosition", Scenes.Add<Transform>("Closed", d.transform));
            Host.Set(d, "openedPosition", Scenes.Add<Transform>("Opened", d.transform, new Vector3(0, 6, 0)));
        });
        d.isOpen = true;
        Host.Run(0.5f);
        Assert.InRange(t.position.y, 1, 5);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(5, 6, 0), t.position);
        Assert.True(d.isOpen);
        d.Close();
        Host.Run(1);
        Assert.Equal(new Vector3(5, 0, 0), t.position);
    }

    [Fact]
    public void SaveAndLoad()
    {
        var l = Database.instance.LevelConfigs;
        l[0].Save(50, true);
        // Both fields are cleared behind the config's back so that Load must restore 50 and
        // finalized from storage.
        Host.Set(l[0], "m_timeLeft", 0);
        Host.Set(l[0], "m_finalized", false);
        l[0].Load();
        Assert.Equal(50, l[0].totalTimeLeft);
        Assert.True(l[0].finalized);
        Host.LoadScene("Menu");
        ConfigUI.Instance.ClearLevelConfigs();
        Assert.Equal(60, l[0].totalTimeLeft);
        Assert.False(l[0].finalized);
        // Config 0 is stored under the key "Level 1". After clearing, it holds timeLeft and
        // finalized as the strings "0" and "False".
        Assert.Equal("{\"timeLeft\":\"0\",\"finalized\":\"False\"}", PlayerPrefs.GetString("Level 1"));
    }

    [Fact]
    public void TimeChainAndClamp()
    {
        var l = Database.instance.LevelConfigs;
        l[0].Save(40, true);
        // Each config's bonusTime follows the previous config's total. Saving 40 on config 0 gives
        // config 1 a bonus of 40, and setting config 1's total to 25 gives config 2 a bonus of 25.
        Assert.Equal(40, l[1].bonusTime);
        l[1].totalTimeLeft = 25;
        Assert.Equal(25, l[2].bonusTime);
        // A timeLeft of −100 is held at −40, the negative of config 1's bonus of 40. Config 2's
        // bonus then reads 0.
        l[1].timeLeft = -100;
        Assert.Equal(-40, l[1].timeLeft);
        Assert.Equal(0, l[2].bonusTime);
    }

    [Fact]
    public void CanControlByState()
    {
        Host.LoadScene("f1");
        var m = GameManager.Instance;
        var rb = m.ball.m_Rigidbody;
        Host.Press(KeyCode.RightArrow);
        Host.Run(2);
        // A held right arrow does nothing during the 3 second start phase and rolls the ball once
        // Running.
        Assert.Equal(Vector3.zero, rb.angularVelocity);
        Host.Run(1.5f);
        Assert.NotEqual(Vector3.zero, rb.angularVelocity);
        m.TogglePause(false);
        // The time scale is forced back to 1 while paused. The ball staying still shows that the
        // paused state itself, not only the scale, blocks control, as do Gameover and Restarting
        // below.
        Time.timeScale = 1;
        Host.Step();
        rb.angularVelocity = Vector3.zero;
        Host.Run(0.1f);
        Assert.Equal(Vector3.zero, rb.angularVelocity);
        m.TogglePause(true);
        Host.TriggerEnter(Kill(), Col(m.ball));
        Host.Run(0.1f);
        Assert.Equal(Vector3.zero, rb.angularVelocity);
        m.Retry();
        Host.Run(0.1f);
        Assert.Equal(Vector3.zero, rb.angularVelocity);
    }

    [Fact]
    public void RestartAndPlayModeByState()
    {
        Host.LoadScene("f1");
        var m = GameManager.Instance;
        // Both flags are false while Initializing and true once Running. Gameover keeps restart
        // but not play mode, and Retry clears both.
        Assert.False(m.canRestart || m.inPlayMode);
        Host.Run(3.1f);
        Assert.True(m.canRestart && m.inPlayMode);
        Host.TriggerEnter(Kill(), Col(m.ball));
        Assert.True(m.canRestart);
        Assert.False(m.inPlayMode);
        m.Retry();
        Assert.False(m.canRestart || m.inPlayMode);
    }

    [Fact]
    public void StickClamp()
    {
        var a = Stick(out var s, out _);
        var c = s.GetComponent<CanvasEvents>();
        c.OnDrag(At(350, 100));
        Assert.Equal(new Vector2(1, 0), a.axis);
        Assert.Equal(new Vector3(200, 100, 0), s.position);
        c.OnDrag(At(160, 180));
        Assert.Equal(new Vector2(0.6f, 0.8f), a.axis);
    }

    [Fact]
    public void TiltDoublingAndCalibrate()
    {
        Play();
        var c = Tilt();
        Host.isMobilePlatform = true;
        Host.SetAcceleration(new Vector3(0, 0.3f, 0));
        Host.Step();
        Assert.Equal(0.6f, c.verticalTilt, 4);
        Host.SetAcceleration(new Vector3(0, -0.3f, 0));
        Host.Step();
        Assert.Equal(-0.3f, c.verticalTilt, 4);
        c.Calibrate();
        Host.Step();
        Assert.Equal(0, c.verticalTilt);
        Assert.Equal(-0.3f, PlayerPrefs.GetFloat("verticalThreshold"));
        Host.isMobilePlatform = false;
        Host.Press(KeyCode.UpArrow);
        c.Calibrate();
        Assert.Equal(1, c.verticalThreshold);
    }

    [Fact]
    public void CountdownFillAndText()
    {
        bool done = false;
        Countdown.Count(2.3f).Then(() => done = true);
        var cd = Countdown.Instance;
        // For 2.3 seconds, the first frame must show fill 0.3 and text "2". After 0.7 seconds
        // more, fill is about 0.6 with the text still "2". Once the time has passed, Then's
        // callback has run and the countdown object is destroyed.
        Host.Step();
        Assert.Equal(0.3f, Host.Get<Image>(cd, "m_Image").fillAmount, 4);
        Assert.Equal("2", Host.Get<Text>(cd, "m_Text").text);
        Host.Run(0.7f);
        Assert.Equal(0.6f, Host.Get<Image>(cd, "m_Image").fillAmount, 2);
        Assert.Equal("2", Host.Get<Text>(cd, "m_Text").text);
        Host.Run(1.7f);
        Assert.True(done);
        Assert.False(cd);
    }
}
