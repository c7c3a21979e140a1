/*
 * Exercises the menu scene, settings, modal dialogs, scene fades, slow motion and canvas pointer
 * handlers. Each test loads scenes or adds components through Host, advances time with Step or
 * Run, and then asserts on the objects it finds. Because every test inherits World, Host and the
 * game's static hooks are reset before each test runs.
 */
using System;
using System.Linq;
using Modal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : World
{
    /// <summary>
    /// Steps one frame after loading so the menu's objects exist before the test queries them.
    /// Tests then watch the returned camera transform move.
    /// </summary>
    static Transform Menu()
    {
        Host.LoadScene("Menu");
        Host.Step();
        return Camera.main.transform;
    }

    /// <summary>
    /// The scene is searched again on every access. Tests index the result as 0, 1 and 2, so they
    /// depend on the order FindObjectsOfType returns.
    /// </summary>
    static ScenarioNode[] Nodes => Object.FindObjectsOfType<ScenarioNode>();

    [Fact]
    public void MainMenu()
    {
        var levels = Database.instance.LevelConfigs;
        // The totalTimeLeft of 80 asserted below depends on these two saved results.
        levels[0].Save(50, true);
        levels[1].Save(70, false);
        Host.LoadScene("Menu");
        // ToDisable is replaced before the first Step, so the nodes' setup acts on fresh objects
        // whose activeSelf the test can read.
        foreach (var n in Nodes) n.ToDisable = new[] { new GameObject() };
        Host.Step();
        Assert.Equal(80, Object.FindObjectOfType<MainMenu>().totalTimeLeft);
        // Five flags mean three nodes: the three ToEnable states come first, then the ToDisable
        // states of the second and third nodes.
        Assert.Equal("True False False True True", string.Join(" ", Nodes.Select(n => n.ToEnable[0].activeSelf).Concat(Nodes.Skip(1).Select(n => n.ToDisable[0].activeSelf))));
        var camera = Camera.main.transform;
        Nodes[0].Open();
        // The level config is set as soon as the node opens, before any time passes.
        Assert.Same(levels[0], GameManager.currentLevelConfig);
        Host.Run(1);
        // The menu camera rests at z -10, so a larger z shows it has moved forward within one
        // second.
        Assert.True(camera.position.z > -10);
        Host.Run(1.5f);
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
    }

    [Fact]
    public void MenuDragAndSnap()
    {
        var camera = Menu();
        var blocker = new GameObject();
        // The private field is written by name. While the blocker is active, the drag leaves the
        // camera at x 0.
        Host.Set(Object.FindObjectOfType<MainMenu>(), "activeGameObjectsToBlockTouch", new[] { blocker });
        Scenes.Drag(-350);
        Host.Run(1);
        Assert.Equal(0, camera.position.x);
        blocker.SetActive(false);
        Scenes.Drag(-350);
        // With the blocker inactive, the same drag moves the camera to x 7 at once.
        Assert.Equal(7, camera.position.x, 3);
        Host.Run(0.5f);
        Host.Press(KeyCode.Mouse0);
        Host.Run(0.5f);
        Host.Release(KeyCode.Mouse0);
        Host.Run(0.76f);
        // Holding the pointer, and the first 0.76 s after release, keep the camera at x 7. One
        // more second snaps it to (10, 0, -10).
        Assert.Equal(7, camera.position.x, 3);
        Host.Run(1);
        Assert.True(camera.position == new Vector3(10, 0, -10));
    }

    [Fact]
    public void CreditsTour()
    {
        var camera = Menu();
        var group = Object.FindObjectOfType<CanvasGroup>();
        Object.FindObjectOfType<MainMenu>().PerformCreditsTour();
        Host.Run(3.1f);
        // After 3.1 s of the tour, the camera is at (5, 5, -10) and the canvas group is locked and
        // lowered to y -50.
        Assert.True(camera.position == new Vector3(5, 5, -10));
        Assert.False(group.interactable);
        Assert.Equal(-50, group.transform.position.y, 3);
        Scenes.Drag(-350);
        Nodes[0].Open();
        // During the tour, neither dragging nor opening a node moves the camera or selects a
        // level.
        Assert.True(camera.position == new Vector3(5, 5, -10) && GameManager.currentLevelConfig == null);
        Host.Run(7);
        // After seven more seconds the tour has returned the camera to rest and restored the group
        // at y 40.
        Assert.True(camera.position == new Vector3(0, 0, -10));
        Assert.True(group.interactable);
        Assert.Equal(40, group.transform.position.y, 3);
    }

    [Fact]
    public void Settings()
    {
        Menu();
        var config = ConfigUI.Instance;
        config.musicVolume = .3f;
        config.sfxVolume = .6f;
        config.controllerType = ControllerType.TouchScreen;
        // Setting the volumes writes them straight to PlayerPrefs, and the controller type reaches
        // GameConfig.
        Assert.Equal(.3f, PlayerPrefs.GetFloat("musicVol"));
        Assert.Equal(.6f, PlayerPrefs.GetFloat("sfxVol"));
        Assert.Equal(ControllerType.TouchScreen, GameConfig.controllerType);
        config.ClearConfigs();
        Assert.Equal(0, config.musicVolume + config.sfxVolume);
        Assert.Equal(ControllerType.Keyboard, config.controllerType);
    }

    [Fact]
    public void ModalDialogs()
    {
        string got = null;
        // Indexed by the MessageType cast from n, giving the button texts expected for types 0, 1
        // and 2.
        var labels = new[] { "Ok", "Yes No", "Ok Cancel" };
        for (int n = 0; n < 3; n++)
        {
            new Message("t", "m", (MessageType)n).SetOnOk(() => got = "ok").SetOnCancel(() => got = "cancel").Show();
            Host.Step();
            var window = Object.FindObjectOfType<ModalWindow>();
            Assert.Equal("t m", window.title + " " + window.message);
            Assert.Equal(labels[n], string.Join(" ", window.GetComponentsInChildren<Text>().Select(t => t.text)));
            // Type 2 clicks Cancel. Type 1, whose buttons read "Yes No", still clicks m_ButtonOk
            // and expects the ok callback.
            Host.Get<Button>(window, n == 2 ? "m_ButtonCancel" : "m_ButtonOk").onClick.Invoke();
            Host.Step();
            Assert.Equal(n == 2 ? "cancel" : "ok", got);
            Assert.Null(Object.FindObjectOfType<ModalWindow>());
        }
        // Three dialogs in a row still leave a single EventSystem.
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
    }

    [Fact]
    public void PaidLevel()
    {
        // The purchase dialog finishes as a failed purchase.
        GameConfig.purchaseDialogAction = () => GameConfig.PurchaseDialogFinish(false);
        var camera = Menu();
        // Node 2 asks for a purchase with an Ok Cancel dialog instead of opening the level.
        Nodes[2].Open();
        Host.Step();
        var window = Object.FindObjectOfType<ModalWindow>();
        Assert.Equal("Ok Cancel", string.Join(" ", window.GetComponentsInChildren<Text>().Select(t => t.text)));
        Host.Get<Button>(window, "m_ButtonOk").onClick.Invoke();
        Host.Run(3);
        Assert.Null(GameManager.currentLevelConfig);
        // After a failed purchase, the menu stays and the camera is still at rest three seconds
        // later.
        Assert.True(camera.position == new Vector3(0, 0, -10));
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        GameConfig.purchaseDialogAction = () => GameConfig.PurchaseDialogFinish(true);
        Nodes[2].Open();
        Host.Step();
        Host.Get<Button>(Object.FindObjectOfType<ModalWindow>(), "m_ButtonOk").onClick.Invoke();
        // After a successful purchase, the level is selected as soon as Ok is clicked.
        Assert.Same(Nodes[2].LevelConfig, GameManager.currentLevelConfig);
    }

    [Fact]
    public void SceneTransitionFades()
    {
        SceneTransition.LoadScene(0);
        var image = Object.FindObjectOfType<SceneTransition>().GetComponent<Image>();
        Host.Run(0.5f);
        // At 0.5 s the fade is fully opaque and the menu has not loaded yet. It appears by 0.6 s.
        Assert.Equal(1, image.color.a);
        Assert.Null(Object.FindObjectOfType<MainMenu>());
        Host.Run(0.1f);
        Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        Assert.True(image);
        Host.Run(0.5f);
        Assert.Equal(0, image.color.a);
        // The fade image survives the load, fades to alpha 0 over the next 0.5 s, and is then
        // destroyed.
        Assert.False(image);
    }

    [Fact]
    public void SlowMotion()
    {
        var slow = new GameObject("s").AddComponent<ApplyingSlowMotion>();
        slow.delay = 1;
        slow.desiredFreezeDuration = 2;
        Host.Run(0.9f);
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.2f);
        // With delay 1 and duration 2, time is still normal at 0.9 s. It is halved at 1.1 s and
        // held through 2.9 s. By 3.1 s, past delay plus duration, it is back to 1 and the
        // controller is gone.
        Assert.Equal(.5f, Time.timeScale);
        Host.Run(1.8f);
        Assert.Equal(.5f, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<SlowMotionController>());
        new GameObject("p").AddComponent<ApplyingSlowMotion>().desiredFreezeDuration = 1;
        Host.Run(1.1f);
        Time.timeScale = 0;
        Host.Run(1);
        // A time scale set from outside during slow motion is still in place after the controller
        // ends.
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<SlowMotionController>());
    }

    [Fact]
    public void ControllerTypeNames()
    {
        var config = new GameObject("c").AddComponent<ConfigUI>();
        // Names match regardless of case, and an unknown name throws.
        config.SetControllerType("tOUCHsCREEN");
        Assert.Equal(ControllerType.TouchScreen, config.controllerType);
        Assert.Throws<ArgumentException>(() => config.SetControllerType("Joystick"));
    }

    [Fact]
    public void CanvasEventHandlers()
    {
        var rect = new GameObject("r").AddComponent<RectTransform>();
        // An event value outside PointerEvents is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => rect.AddHandler((PointerEvents)99, d => { }));
        PointerEventData got = null, data = new PointerEventData(null);
        rect.AddHandler(PointerEvents.OnPointerDown, d => got = d);
        var events = rect.GetComponent<CanvasEvents>();
        events.OnPointerUp(data);
        events.OnPointerClick(data);
        Assert.Null(got);
        // AddHandler puts a CanvasEvents on the object. Only the registered event kind reaches the
        // handler.
        events.OnPointerDown(data);
        Assert.Same(data, got);
    }
}
