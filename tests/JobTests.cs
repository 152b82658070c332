/*
 * Runs one scenario per job against a fresh scene built through SceneTest: most tests call
 * StartGame, send text commands through Run, then assert on state found by object name, such as
 * activity, component fields, material names, transforms, particle systems and the captured Debug
 * log. Waits within a test add up, so an assertion placed between two waits pins the moment a
 * change must have happened. Bloom and Flash read the post-processing Bloom override so the start
 * flash can be measured frame by frame.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, through the example's scene.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Fetches the Bloom override afresh from the Volume's profile on each call, so every read sees
    /// the current intensity and threshold.
    /// </summary>
    Bloom Bloom() { Get<UnityEngine.Rendering.Volume>("Volume").profile.TryGet(out Bloom b); return b; }

    // The brightest and lowest-threshold bloom over the next second, frame by frame.
    (float, float) Flash()
    {
        float max = 0, min = 1;
        for (int i = 0; i < 50; i++)
        {
            host.Frames(Host.FrameTime);
            // Clamp with the running maximum as lower bound keeps the larger value, capped at 100:
            // intensities 1, 10, 4 leave max at 1, 10, 10.
            max = Mathf.Clamp(Bloom().intensity.value, max, 100);
            // Here the running minimum is the upper bound, so the lowest threshold is kept,
            // floored at -1; it starts at 1, so thresholds that stay at 1 or above report 1.
            min = Mathf.Clamp(Bloom().threshold.value, -1, min);
        }
        return (max, min);
    }

    [Fact]
    public void Job01_StartGame()
    {
        // The look turns the camera before starting, so the later Near checks show the start
        // sequence puts it back at 摄像机起点 rather than leaving it turned.
        Run("look 2 1 0.5", "click 开始按钮");
        Assert.True(Shown("主面板"));
        Assert.False(Shown("封面"));
        Assert.Equal(1f, Get<CanvasGroup>("黑幕").alpha, 1);
        // Time from the click: 5 s to a clear screen with the tunnel playing, 8 s to the
        // experiment scene, the flash in the next second, 10 s to the tunnel stopped and the
        // camera home, 11.5 s for bloom back at 1 and 1.
        Run("wait 5");
        Assert.Equal(0f, Get<CanvasGroup>("黑幕").alpha);
        Assert.True(Get<ParticleSystem>("粒子隧道").isPlaying);
        Run("wait 3");
        Assert.True(Shown("实验场景"));
        Assert.False(Shown("海上风力机场景") || Shown("陆地风力机场景"));
        Assert.True(Get<BaseButtonContr>("实验场景按钮").onSelected);
        Assert.Equal((10f, 0f), Flash());
        Run("wait 1");
        Assert.False(Get<ParticleSystem>("粒子隧道").isPlaying);
        Near(Obj("摄像机起点").transform.position, Obj("主摄像机").transform.position);
        Near(Obj("摄像机起点").transform.forward, Obj("主摄像机").transform.forward);
        Run("wait 1.5");
        Assert.Equal((1f, 1f), (Bloom().intensity.value, Bloom().threshold.value));
    }

    [Fact]
    public void Job02_SwitchScenes()
    {
        StartGame();
        Run("click 陆地风力机场景按钮");
        Assert.False(Shown("左侧菜单") || Shown("主面板"));
        Run("wait 8");
        Assert.True(Shown("陆地风力机场景"));
        Assert.False(Shown("实验场景") || Shown("海上风力机场景"));
        Assert.False(Shown("左侧菜单"));
        Run("click 海上风力机场景按钮", "wait 8");
        Assert.True(Shown("海上风力机场景") && Get<BaseButtonContr>("海上风力机场景按钮").onSelected);
        Assert.False(Shown("陆地风力机场景") || Get<BaseButtonContr>("陆地风力机场景按钮").onSelected);
        Run("click 实验场景按钮", "wait 8");
        Assert.True(Shown("实验场景") && Shown("左侧菜单") && Shown("主面板"));
    }

    [Fact]
    public void Job03_PanelsAndMenus()
    {
        StartGame();
        Run("click 考核", "click 结果");
        Assert.True(Shown("结果面板"));
        Assert.False(Shown("测试面板"));
        Assert.True(Shown("查看结果") && !Shown("结果信息"));
        Run("click 查看结果");
        Assert.True(Shown("结果信息") && !Shown("查看结果"));
        Run("click 测试");
        Assert.True(Shown("测试面板") && !Shown("结果面板"));
        Assert.False(Application.isQuitting);
        // host.Run is called directly so its bool result can be asserted; Run discards it.
        Assert.False(host.Run("click 退出按钮"));
    }

    [Fact]
    public void Job04_TurbineIntroduction()
    {
        StartGame();
        Run("click 风力机认知", "click 风力机介绍", "click 塔架");
        // Clicking a part puts it in detail state with its own material, while other parts such as
        // 叶片1 go to OnIsNotDetail with the outline material.
        Assert.Equal(PartObjState.OnPartDetail, Get<PartObj>("塔架部件").partObjState);
        Assert.Equal(PartObjState.OnIsNotDetail, Get<PartObj>("叶片1").partObjState);
        Assert.Equal("塔架部件材质", Get<MeshRenderer>("塔架部件").material.name);
        Assert.Equal("描边材质", Get<MeshRenderer>("叶片1").material.name);
        Assert.Equal("塔架", Get<TMP_Text>("信息标题").text);
        Assert.StartsWith("塔架支撑机舱和风轮", Get<TMP_Text>("信息内容").text);
        Run("wait 2");
        Assert.Equal(Obj("塔架机位").transform.position, Obj("主摄像机").transform.position);
        Run("click 下一页");
        Assert.True(Shown("第2页") && !Shown("第1页"));
        Run("click 实验", "click 实验准备");
        Near(Obj("摄像机起点").transform.position, Obj("主摄像机").transform.position);
        Assert.Equal(PartObjState.OnPartDetail, Get<PartObj>("叶片1").partObjState);

        // Assembly is opened from the intro with a part selected; the camera must be back at its
        // start point, and 机箱部件's state must then survive a switch to the sea scene and another
        // part click.
        Run("click 风力机认知", "click 风力机介绍", "click 塔架", "click 组装风力机", "wait 2");
        Near(Obj("摄像机起点").transform.position, Obj("主摄像机").transform.position);
        var state = Get<PartObj>("机箱部件").partObjState;
        Run("click 海上风力机场景按钮", "wait 11", "click 风力机介绍", "click 塔架");
        Assert.Equal(state, Get<PartObj>("机箱部件").partObjState);
    }

    [Fact]
    public void Job05_Assembly()
    {
        StartGame();
        Run("click 风力机认知", "click 组装风力机");
        Assert.All(new[] { "塔架部件", "叶片1", "轮毂部件", "机箱部件" }, n => Assert.Equal(PartObjState.OnEquipt, Get<PartObj>(n).partObjState));
        Assert.Equal("描边材质", Get<MeshRenderer>("机箱部件").material.name);
        // Dropping the matching card installs the part: HasEquipt, its group in 风力机 marked
        // equipped, and no 机箱模型(Clone) left; parts not dropped on stay OnEquipt.
        Run("drag 机箱卡片 机箱部件");
        Assert.Equal(PartObjState.HasEquipt, Get<PartObj>("机箱部件").partObjState);
        Assert.True(Get<WindTurbineContr>("风力机").equipPartGroupInfos.Single(g => g.partOfName == "已安装机箱").isEquipped);
        Assert.Null(GameObject.Find("机箱模型(Clone)"));
        Assert.Equal(PartObjState.OnEquipt, Get<PartObj>("叶片1").partObjState);
        Run("click 实验");
        Run("click 实验准备");
        Assert.Equal(PartObjState.Normal, Get<PartObj>("叶片1").partObjState);
        Assert.Equal("叶片1材质", Get<MeshRenderer>("叶片1").material.name);
    }

    [Fact]
    public void Job06_ExperimentPrinciple()
    {
        StartGame();
        Run("click 实验", "click 实验原理");
        var line = Get<ParticleSystem>("ParticleLine");
        Assert.True(line.isPlaying);
        Run("click 常见事故选项卡");
        Assert.True(Shown("事故风力机") && !Shown("风力机"));
        Run("click 风速选项卡");
        Assert.True(Shown("风力机") && !Shown("事故风力机"));
        var blade = Obj("叶片1").transform;
        Vector3 start = blade.position;
        Run("slider 风速滑条 5", "wait 1");
        // Almost no change in x but a move of over 1 means the blade turned in the y-z plane,
        // about an axis along x.
        Assert.True(System.Math.Abs(blade.position.x - start.x) < 0.01f && (blade.position - start).magnitude > 1);
        Assert.Equal(5f, line.main.simulationSpeed);
        Assert.Equal("5级", Get<TMP_Text>("风速标签").text);
        Assert.Equal(20f, Get<WindTurbineContr>("风力机").rotateSpeed);
        var key = Get<ParticleSystem>("旋转粒子1").colorOverLifetime.color.gradient.colorKeys[0].color;
        Assert.Equal((0.5f, 0.5f, 0.5f), (key.r, key.g, key.b));
        Run("click 来流攻角选项卡", "toggle 30°");
        var emitter = Obj("旋转粒子1").transform;
        Vector3 offset = line.transform.position - emitter.position;
        // At 30° the line sits 300 units from 旋转粒子1, 30 degrees off the emitter's forward, and
        // faces the emitter, since -offset points from line to emitter.
        Assert.Equal(300f, offset.magnitude, 2);
        Assert.Equal(30f, Vector3.Angle(emitter.forward, offset), 1);
        Near(-offset.normalized, line.transform.forward);
        Run("click 叶片结构响应分析", "click 实验原理", "click 实验准备");
        Assert.False(line.isPlaying);
        // Firing the wind-speed event after leaving must not make a listener call StartCoroutine
        // on an inactive object, which Unity reports with the logged message checked next.
        EventManager.TriggerEvent("风速");
        Assert.DoesNotContain("Coroutine couldn't be started", log.ToString());
    }

    [Fact]
    public void Job07_Accidents()
    {
        StartGame();
        // Timeline from the click: intact at 2.8 s, upper part released and tower hidden at 3 s,
        // and at 7 s upper part kinematic again near y 1 with the rotor stopped.
        Run("click 实验", "click 实验原理", "click 常见事故选项卡", "click 基础事故", "wait 2.8");
        var up = Get<Rigidbody>("上部");
        Assert.True(up.isKinematic && Get<MeshRenderer>("塔筒").enabled);
        Run("wait 0.2");
        Assert.False(up.isKinematic || Get<MeshRenderer>("塔筒").enabled);
        Run("wait 4");
        Assert.True(up.isKinematic);
        Assert.Equal(1f, up.transform.position.y, 1);
        Assert.Equal(0f, Get<WindTrubineForBroken>("事故风力机").rotateSpeed);

        Run("click 机舱着火", "wait 3.1");
        Near(new Vector3(0, 21, 0), up.transform.position);
        Assert.True(Get<ParticleSystem>("烟").isPlaying && Get<ParticleSystem>("火").isPlaying);
        Run("wait 10");
        Assert.Equal(2f, Get<ParticleSystem>("烟").main.startSize);
        Assert.Equal(0f, Get<WindTrubineForBroken>("事故风力机").rotateSpeed);

        Run("click 叶片事故", "wait 3");
        // Exactly one of the three possible flying-blade copies must exist; which one is not
        // fixed, so its number is read back from its name.
        var copies = Enumerable.Range(1, 3).Select(i => GameObject.Find("飞出叶片" + i + "(Clone)")).Where(g => g != null).ToList();
        Assert.Single(copies);
        // 飞出叶片 has four characters, so the fifth is the blade number: 飞出叶片2(Clone) gives 2.
        string n = copies[0].name.Substring(4, 1);
        Assert.False(Shown("正常叶片" + n) || Shown("断裂叶片" + n));
        Run("wait 2.9");
        Assert.True(Shown("断裂叶片" + n));
        Assert.Null(GameObject.Find(copies[0].name));

        Run("click 塔筒事故", "wait 3.5");
        var tower = Get<Rigidbody>("塔筒");
        Assert.Equal(200f, tower.mass);
        Assert.True(tower.transform.position.x < -4);

        // Switching from a running fire to the foundation accident must stop the fire; key V
        // during a fire releases the upper part.
        Run("click 机舱着火", "wait 1", "click 基础事故", "wait 2.5");
        Assert.False(Get<ParticleSystem>("火").isPlaying);
        Run("click 机舱着火", "wait 0.5", "key V");
        Assert.False(up.isKinematic);
    }

    [Fact]
    public void Job08_BladeResponseAnalysis()
    {
        StartGame();
        Run("click 实验", "click 叶片流场响应分析");
        // Each name maps to its ParticleSystem; all four must play, the last has first colour key
        // (0, 0.6, 1), and preparation stops them all.
        var all = new[] { "ParticleLine", "旋转粒子1", "旋转粒子2", "旋转粒子3" }.Select(Get<ParticleSystem>).ToList();
        Assert.All(all, p => Assert.True(p.isPlaying));
        var key = all[3].colorOverLifetime.color.gradient.colorKeys[0].color;
        Assert.Equal((0f, 0.6f, 1f), (key.r, key.g, key.b));
        Run("click 实验准备");
        Assert.All(all, p => Assert.False(p.isPlaying));
    }

    [Fact]
    public void Job09_Quiz()
    {
        StartGame();
        Run("click 考核", "click 测试");
        Assert.Equal("第1/3题", Get<TMP_Text>("题号").text);
        Assert.Equal("风力机中把风能转换为风轮旋转动能的部件是？", Get<TMP_Text>("题目").text);
        Assert.Equal(new[] { "塔架", "叶片", "偏航电机", "基础" }, "ABCD".Select(c => Get<TMP_Text>("选项" + c + "内容").text));
        Assert.All("ABCD", c => Assert.False(Get<Toggle>("选项" + c).isOn));
        Run("click 下一题");
        Assert.Equal("第2/3题", Get<TMP_Text>("题号").text);
        Assert.Equal("升力", Get<TMP_Text>("选项C内容").text);
    }

    [Fact]
    public void Job10_Camera()
    {
        StartGame();
        var cam = Obj("主摄像机").transform;
        Quaternion before = cam.rotation;
        // After a look the camera must have turned yet keep right.y at 0 to three decimals, so it
        // has no roll, and the cursor stays unlocked.
        host.Run("look 1 1 1");
        Assert.NotEqual(before.eulerAngles, cam.eulerAngles);
        Assert.Equal(0f, cam.right.y, 3);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("key Space");
        Assert.Equal((10f, 0f), Flash());
        Run("click 海上风力机场景按钮", "wait 9");
        var seaCam = Obj("海上摄像机").transform;
        seaCam.position = new Vector3(5, 5, 5);
        Run("wait 2");
        Assert.Equal(Obj("海上摄像机起点").transform.position, seaCam.position);
    }

    [Fact]
    public void Job11_Roam()
    {
        StartGame();
        Run("click 陆地风力机场景按钮", "wait 11");
        var body = Obj("角色").transform;
        Vector3 start = body.position;
        Run("move 0 1 1");
        Assert.Equal(5f, body.position.z - start.z, 1);
        Run("look 10 0 0.5");
        Assert.NotEqual(0f, body.eulerAngles.y);
        Run("look 0 100 1");
        // 270 is how eulerAngles reports -90, the camera pitched 90 degrees upward after the large
        // vertical look.
        Assert.Equal(270f, Obj("角色摄像机").transform.localRotation.eulerAngles.x, 1);
        Run("key Space", "wait 0.1");
        Assert.True(body.position.y > 0.1f);
        float rising = Get<Rigidbody>("角色").velocity.y;
        // A second Space in mid-air must not add lift: vertical speed has to fall below the
        // reading taken before it.
        Run("key Space");
        Assert.True(Get<Rigidbody>("角色").velocity.y < rising);
        Run("scroll 5");
        Assert.Equal(48.75f, Get<Camera>("角色摄像机").fieldOfView, 2);
    }

    [Fact]
    public void Job12_Offshore()
    {
        StartGame();
        Run("click 海上风力机场景按钮", "wait 11");
        var boat = Obj("船").transform;
        Vector3 start = boat.position;
        Quaternion wheel = Obj("海上风力机风轮").transform.rotation;
        Run("move 0 1 1");
        Assert.Equal(Get<BoatContr>("船").paddleForce, Get<Rigidbody>("船").velocity.z, 1);
        Assert.True(boat.position.z > start.z);
        Run("move 1 0 1");
        Assert.Equal(10f, boat.eulerAngles.y, 1);
        Assert.NotEqual(wheel.eulerAngles, Obj("海上风力机风轮").transform.eulerAngles);
    }

    [Fact]
    public void Job13_CurveParticles()
    {
        var ps = Get<ParticleSystem>("粒子曲线");
        int before = ps.emitted;
        Run("wait 1");
        Assert.Equal(50, ps.emitted - before);
        // 控制点 (-20,5,0) (-15,15,0) (-10,5,0): x = -20 + 10t, y = 5 + 20t(1 - t)
        Vector3 p = ps.lastEmitPosition;
        // Inverting the x formula gives t, so the y check holds for any emission point on the
        // curve: x -15 gives t 0.5 and y 10, the peak.
        float t = (p.x + 20) / 10;
        Assert.Equal(5 + 20 * t * (1 - t), p.y, 3);
    }

    [Fact]
    public void Job14_EventBus()
    {
        int calls = 0;
        UnityEngine.Events.UnityAction listener = () => calls++;
        EventManager.StartListening("测试事件", listener);
        EventManager.StartListening("测试事件", () => calls += 10);
        EventManager.TriggerEvent("测试事件");
        Assert.Equal(11, calls);
        // This lambda is a new delegate, not listener, so it removes nothing; only the next call
        // takes listener off, and the trigger adds 10 alone: 11 + 10 = 21.
        EventManager.StopListening("测试事件", () => calls++);
        EventManager.StopListening("测试事件", listener);
        EventManager.TriggerEvent("测试事件");
        Assert.Equal(21, calls);
        EventManager.TriggerEvent("没有监听的事件");
        Assert.DoesNotContain("发生事件:没有监听的事件", log.ToString());
        // Keys Q, O, P and X must each log 触发事件: followed by an event name, and nothing logged may
        // contain Error.
        Run("key Q", "key O", "key P", "key X");
        Assert.All(new[] { "test", "Spawn", "Destroy", "Junk" }, e => Assert.Contains("触发事件:" + e, log.ToString()));
        Assert.DoesNotContain("Error", log.ToString());
    }
}
