/*
 * Tests single game scripts on the stub engine. Each test builds objects through Scenes and Host.
 * It then drives frames, timed runs, trigger and collision entries or key presses through Host.
 * Finally it asserts on object state, RenderSettings, or the strings Host collects in Host.log.
 * Host.Step and Host.Run are the only places time advances, so each assertion checks state at a
 * known frame. Static state such as RenderSettings and Host's platform flags is set again by the
 * tests that depend on it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using P = PlatformContentSwitch.Platforms;

public class BehaviourTests : World
{
    /// <summary>
    /// Makes CheckInstance callable from the test, so each of two Solo components on one object can
    /// be asked whether it is the kept instance.
    /// </summary>
    public class Solo : SingletonMonoBehaviour<Solo>
    {
        public bool Check() => CheckInstance();
    }

    [Fact]
    public void DetectaJogador()
    {
        GameObject on = new GameObject(), off = new GameObject();
        on.SetActive(false);
        var d = Scenes.Add<DetectaJogador>("d");
        d.TagsParaAtivar = new[] { "Player" };
        d.AtivarObjetoAoEntrar = new[] { on };
        d.DesativarObjetoAoEntrar = new[] { off };
        var other = Scenes.Trigger("o", "Enemy");
        // The collider is tagged Enemy, which is not in TagsParaAtivar, so this entry must leave
        // both objects as they were: on inactive, off active.
        Host.TriggerEnter(d.GetComponent<Collider>(), other);
        Assert.True(!on.activeSelf && off.activeSelf);
        // Retagging the same collider to Player makes the second entry match, which must activate
        // on and deactivate off.
        other.tag = "Player";
        Host.TriggerEnter(d.GetComponent<Collider>(), other);
        Assert.True(on.activeSelf && !off.activeSelf);
    }

    [Fact]
    public void Fog()
    {
        foreach (var type in new[] { typeof(fog2), typeof(fog3), typeof(fog4), typeof(fog5), typeof(fog6) })
        {
            // RenderSettings is global, and the previous fog type leaves fog on with a coloured
            // value, so both are reset before each type.
            RenderSettings.fog = false;
            RenderSettings.fogColor = Color.black;
            var zone = Scenes.Trigger("fog", "Untagged");
            var fog = zone.gameObject.AddComponent(type);
            // With onTrigger off, the fog must already be on after a Player entry while fogColor
            // stays black. With it on, the entry must set an opaque, non-black fogColor.
            Host.Set(fog, "onTrigger", false);
            Host.TriggerEnter(zone, Scenes.Trigger("p", "Player"));
            Assert.True(RenderSettings.fog && RenderSettings.fogColor == Color.black);
            Host.Set(fog, "onTrigger", true);
            Host.TriggerEnter(zone, Scenes.Trigger("p", "Player"));
            Assert.True(RenderSettings.fogColor != Color.black && RenderSettings.fogColor.a == 1);
        }
    }

    [Fact]
    public void ChangeParent()
    {
        var player = Scenes.Trigger("p", "Player");
        var platform = Scenes.Trigger("platform", "Untagged");
        var changer = platform.gameObject.AddComponent<ChangeParent>();
        Host.Step();
        // An Untagged crate entering must not parent the player, and at 409 an Untagged exit must
        // not unparent it; only the player's own entry and exit count.
        Host.TriggerEnter(platform, Scenes.Trigger("crate", "Untagged"));
        Assert.Null(player.transform.parent);
        Host.TriggerEnter(platform, player);
        Assert.Same(platform.transform, player.transform.parent);
        Host.TriggerExit(platform, Scenes.Trigger("crate", "Untagged"));
        Assert.Same(platform.transform, player.transform.parent);
        Host.TriggerExit(platform, player);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void SomEsfera()
    {
        var ball = Scenes.Add<SomEsfera>("ball");
        ball.MultiplicadorDoVolume = .1f;
        PhysicMaterial ice = new PhysicMaterial { name = "Ice" }, wood = new PhysicMaterial { name = "Wood" };
        // Wood is listed first, but the floor uses the ice material, so every expected log line
        // plays clink: the sound is chosen by the floor's material, not by list order.
        ball.Batidas = new[] { new Batida { Material = wood, AudioClip = new AudioClip { name = "tock" } }, new Batida { Material = ice, AudioClip = new AudioClip { name = "clink" } } };
        var floor = Scenes.Add<BoxCollider>("floor");
        floor.sharedMaterial = ice;
        Host.Step();
        // With MultiplicadorDoVolume 0.1, an impact of 3 gives 3 × 0.1 = 0.3. The test expects 0.7
        // and 0.1 for 50 and −5 rather than 5 and −0.5, so the volume must stay between those two
        // values.
        foreach (var y in new[] { 3, 50, -5 })
        {
            Host.CollisionEnter(ball.GetComponent<Collider>(), floor, new Vector3(0, y, 0));
        }
        Assert.Equal(new[] { "ball plays clink at 0.3", "ball plays clink at 0.7", "ball plays clink at 0.1" }, Host.log);
    }

    [Fact]
    public void ReflectionProbeRefresh()
    {
        var probe = Scenes.Add<UpdateReflectionProbeOnCollision>("probe").gameObject.AddComponent<BoxCollider>();
        Host.CollisionEnter(probe, Scenes.Add<BoxCollider>("ball"), Vector3.zero);
        Assert.Equal(new[] { "RenderProbe probe" }, Host.log);
    }

    [Fact]
    public void UrlOpener()
    {
        var opener = Scenes.Add<UrlOpener>("u");
        opener.url = "http://a";
        opener.Open();
        // Open() must use the url field, and Open(string) its argument, giving one log line each
        // in call order.
        opener.Open("http://b");
        Assert.Equal(new[] { "OpenURL http://a", "OpenURL http://b" }, Host.log);
    }

    [Fact]
    public void Escape()
    {
        int fired = 0;
        Scenes.Add<EscapeAction>("e").OnEscape.AddListener(() => fired++);
        var menus = Scenes.Add<ui>("ui");
        menus.menu1 = new GameObject();
        menus.menu2 = new GameObject();
        menus.menu3 = new GameObject();
        Host.Step();
        // The listener must not fire on the frame Escape is pressed, while all three menu objects
        // end up inactive. It is expected to fire once after the key is released and two more
        // frames pass.
        Host.Press(KeyCode.Escape);
        Host.Step();
        Assert.Equal(0, fired);
        Assert.False(menus.menu1.activeSelf || menus.menu2.activeSelf || menus.menu3.activeSelf);
        Host.Release(KeyCode.Escape);
        Host.Step();
        Host.Step();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void PlatformContentSwitch()
    {
        // Builds one PlatformContentSwitch inside Host.Build and reports whether its target ended
        // up active under the current Host platform flags.
        bool On(P platforms, bool debugOnly = false)
        {
            PlatformContentSwitch s = null;
            Host.Build(() =>
            {
                s = Scenes.Add<PlatformContentSwitch>("s");
                s.platforms = platforms;
                s.debugBuildOnly = debugOnly;
                s.target = new GameObject();
            });
            return s.target.activeSelf;
        }
        // With no platform flag set, PC content shows. Any mix that leaves out PC hides it, and a
        // debug-only switch for PC stays hidden.
        Assert.True(On(P.PC) && !On(P.Editor | P.Mobile | P.Console) && !On(P.PC, true));
        // The platform flags are static, so each test sets them in turn and clears the mobile flag
        // before testing console.
        Host.isMobilePlatform = true;
        Assert.True(On(P.Mobile) && !On(P.PC));
        Host.isMobilePlatform = false;
        Host.isConsolePlatform = true;
        Assert.True(On(P.Console) && !On(P.PC | P.Mobile));
    }

    [Fact]
    public void RelativeLayout()
    {
        Host.SetScreen(1600, 1440);
        // On a 1600×1440 screen, 400 maps to 800 (×2) and 240 to 720 (×3). AutoRect applies the
        // same factors, so (100, 48, 800, 480) becomes (200, 144, 1600, 1440).
        Assert.Equal(800, CalcularPosicaoRelativa.Width(400));
        Assert.Equal(720, CalcularPosicaoRelativa.Height(240));
        Assert.Equal(new Rect(200, 144, 1600, 1440), CalcularPosicaoRelativa.AutoRect(new Rect(100, 48, 800, 480)));
    }

    [Fact]
    public void RandomPicks()
    {
        var list = new List<string> { "a", "b", "c" };
        // A hundred picks from three items are expected to hit all three. An empty list gives
        // null, Random<int>() gives 0, and RandomColor is opaque.
        Assert.Equal(list, Enumerable.Range(0, 100).Select(_ => list.Random()).Distinct().OrderBy(s => s));
        Assert.Contains(Util.Random(4, 5), new[] { 4, 5 });
        Assert.Null(new List<string>().Random());
        Assert.Equal(0, Util.Random<int>());
        Assert.Equal(1, Util.RandomColor.a);
    }

    [Fact]
    public void CanvasEventsImage()
    {
        var events = Scenes.Add<CanvasEvents>("e");
        var image = events.GetComponent<Image>();
        // A fresh CanvasEvents is expected to hide its Image by setting alpha 0. Turning
        // hideImageOnEnable off and toggling enabled re-runs its enable step and must leave a
        // white image opaque.
        Assert.Equal(0, image.color.a);
        events.hideImageOnEnable = false;
        image.color = Color.white;
        events.enabled = false;
        events.enabled = true;
        Assert.Equal(1, image.color.a);
        // After the Image is destroyed and a frame passes, re-enabling must find an Image again,
        // and that one is hidden.
        Object.Destroy(image);
        Host.Step();
        events.enabled = false;
        events.enabled = true;
        Assert.Equal(0, events.GetComponent<Image>().color.a);
    }

    [Fact]
    public void Singleton()
    {
        var scene = Scenes.Add<Solo>("a");
        Assert.Same(scene, Solo.Instance);
        var duplicate = scene.gameObject.AddComponent<Solo>();
        // Both components sit on one object. Only the first added answers true, and after a frame
        // the duplicate component is gone while the shared object survives.
        Assert.True(scene.Check() && !duplicate.Check());
        Host.Step();
        Assert.False(duplicate);
        Assert.True(duplicate.gameObject);
        Object.Destroy(scene.gameObject);
        Host.Step();
        // With the original destroyed, Instance must yield a Solo on an object named after the
        // nested type's full name.
        Assert.Equal("BehaviourTests+Solo", Solo.Instance.name);
    }

    [Fact]
    public void Movers()
    {
        Scenes.Add<GirarBase>("g").Velocidade = 90;
        var move = Scenes.Add<Movement>("m").transform;
        var rise = Scenes.Add<sobedesce>("s").gameObject.AddComponent<Rigidbody>();
        var drift = Scenes.Add<suave>("v").transform;
        var title = Scenes.Add<iTweenForTitle>("t").transform;
        Host.Run(0.5f);
        // Halfway through, the title scale is above 11 and drift x is between 0.02 and 0.03. After
        // one second the title is back under 1.5, GirarBase has turned 90 degrees, Movement sits
        // at (3, 3, 3) and the body rises at 8.
        Assert.True(title.localScale.x > 11 && drift.position.x > 0.02f && drift.position.x < 0.03f);
        Host.Run(0.5f);
        Assert.True(title.localScale.x < 1.5f && drift.position.x > 0.045f);
        Assert.Equal(90, GameObject.Find("g").transform.eulerAngles.y, 1);
        Assert.True(move.position == new Vector3(3, 3, 3));
        Assert.Equal(8, rise.velocity.y, 3);
        Host.Run(1);
        Assert.True(drift.position.x < 0.005f);
        // Each pass moves the rising body to a height and runs one frame. The expected x tilt is 0
        // at heights 2 and 1.5 and 1 at height 1.
        foreach (var (y, tilt) in new[] { (2f, 0f), (1f, 1f), (1.5f, 0f) })
        {
            rise.transform.position = new Vector3(0, y, 0);
            Host.Step();
            Assert.Equal(tilt, rise.transform.eulerAngles.x, 3);
        }
    }

    [Fact]
    public void Destroyers()
    {
        var delayed = Scenes.Add<DelayedDestroy>("d");
        delayed.waitTime = 1;
        var now = Scenes.Add<DestroyGameObject>("x").gameObject;
        Host.Step();
        Assert.False(now);
        // The 0.95 and 0.1 second runs bracket the one-second waitTime. DestroyGameObject's object
        // is already gone after the first frame.
        Host.Run(0.95f);
        Assert.True(delayed.gameObject);
        Host.Run(0.1f);
        Assert.False(delayed.gameObject);
    }
}
