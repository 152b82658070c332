// Builds, in code, the scene that Unity would load from its scene file: the objects, their
// components and the fields the inspector would set. Materials and sprites are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Keeps every object it makes in objects by name; Host.Find reads that map, and the constructor
/// reads it back to find the scene buttons.
/// </summary>
public class Scene
{
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Part titles in a fixed order: Titles[i] pairs with poseAt[i] for the camera poses, and each
    /// title names a part group, a button event and an '已安装' event.
    /// </summary>
    static readonly string[] Titles = { "塔架", "叶片", "轮毂", "机箱" };

    /// <summary>
    /// A root is made inactive before anything is added, and a child takes its active flag only
    /// after parenting, so no component under a root wakes until the constructor switches the roots
    /// on at its end.
    /// </summary>
    GameObject Make(string name, GameObject parent = null, Vector3 local = default, bool active = true)
    {
        var g = new GameObject(name);
        if (parent == null) g.SetActive(false);
        else g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = local;
        if (parent != null) g.SetActive(active);
        // With a repeated name the first object keeps the entry, so a later one cannot be reached
        // through objects.
        if (!objects.ContainsKey(name)) objects[name] = g;
        return g;
    }

    // Sets a [SerializeField] private field, as the scene file does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider>();
        c.size = size; c.isTrigger = trigger;
        return c;
    }

    static MeshRenderer Mesh(GameObject g)
    {
        var r = g.AddComponent<MeshRenderer>();
        r.material = new Material(g.name + "材质");
        return r;
    }

    Button UIButton(string name, GameObject parent, string eventName = null)
    {
        var g = Make(name, parent);
        var b = g.AddComponent<Button>();
        g.AddComponent<Image>();
        // A null eventName adds no BaseButtonContr; an empty string, which the left menu's group
        // buttons pass, still adds one with an empty event name.
        if (eventName != null) g.AddComponent<BaseButtonContr>().eventName = eventName;
        return b;
    }

    T Panel<T>(string panelName, GameObject parent) where T : BasePanel
    {
        // The object gets a '面板' suffix and starts hidden, while panelName keeps the bare name:
        // '测试' on the object '测试面板'.
        var p = Make(panelName + "面板", parent, active: false).AddComponent<T>();
        p.panelName = panelName;
        return p;
    }

    TMP_Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<TMP_Text>();

    /// <summary>
    /// Points the object's forward axis at target with world up; its position must already be set,
    /// as it is for the camera start point.
    /// </summary>
    static void Face(GameObject g, Vector3 target) =>
        g.transform.rotation = Quaternion.LookRotation(target - g.transform.position, Vector3.up);

    public Scene()
    {
        // Top-level objects in the order the end of the constructor switches them on, which is the
        // order their components wake.
        var roots = new List<GameObject>();

        var events = Make("EventManager"); roots.Add(events);
        events.AddComponent<EventManager>();
        events.AddComponent<EventTriggerTest>();

        var gm = Make("GameManager"); roots.Add(gm);
        var game = gm.AddComponent<GameManager>();

        // 实验场景
        var lab = Make("实验场景"); roots.Add(lab);
        // A box 1 unit thick, centred 0.5 below the origin, puts the ground's top surface at y =
        // 0.
        var ground = Make("地面", lab, new Vector3(0, -0.5f, 0));
        ground.tag = "Plane";
        Box(ground, new Vector3(400, 1, 400));

        var turbine = Make("风力机", lab);
        turbine.transform.rotation = Quaternion.Euler(0, 90, 0);
        var wt = turbine.AddComponent<WindTurbineContr>();
        // The 20-high tower box centred at y 10 spans 0 to 20; the nacelle sits at 21 and the
        // rotor 3.5 ahead of it in local z.
        var tower = Make("塔架部件", turbine, new Vector3(0, 10, 0));
        var box = Make("机箱部件", turbine, new Vector3(0, 21, 0));
        var wheel = Make("风轮", turbine, new Vector3(0, 21, 3.5f));
        var hub = Make("轮毂部件", wheel);
        var parts = new List<PartObj>();
        // Gives a part a renderer, a solid box and a PartObj with outline materials, and records
        // it in parts for PartsOf.
        PartObj Part(GameObject g, string partOf, Vector3 size)
        {
            Mesh(g); Box(g, size);
            var p = g.AddComponent<PartObj>();
            p.partOfName = partOf;
            p.outlineMat = new Material("描边材质");
            p.highlightOutlineMat = new Material("高亮描边材质");
            parts.Add(p);
            return p;
        }
        Part(tower, "塔架", new Vector3(2, 20, 2));
        Part(box, "机箱", new Vector3(3, 2, 6));
        Part(hub, "轮毂", new Vector3(1.5f, 1.5f, 1.5f));
        // Blade roots 5 units from the hub at 120° steps: 5 × sin 120° ≈ 4.3 and 5 × cos 120° =
        // −2.5. The broken rotor reuses these slots.
        Vector3[] bladeAt = { new Vector3(0, 5, 0), new Vector3(4.3f, -2.5f, 0), new Vector3(-4.3f, -2.5f, 0) };
        var blades = new List<PartObj>();
        for (int i = 0; i < 3; i++) blades.Add(Part(Make("叶片" + (i + 1), wheel, bladeAt[i]), "叶片", new Vector3(1, 8, 1)));
        var axis = Make("轴", turbine, new Vector3(0, 21, 3.5f));
        // A 90° turn about x turns the axis object's local up toward local forward, along the
        // rotor.
        axis.transform.rotation = Quaternion.Euler(90, 0, 0);
        wt.wheel = wheel.transform; wt.axisObj = axis.transform;
        wt.box = box.transform; wt.boxAxisObj = Make("机箱轴", turbine, new Vector3(0, 21, 0)).transform;
        PartObj[] PartsOf(string partOf) => parts.FindAll(p => p.partOfName == partOf).ToArray();
        // One group per title, named '已安装' plus the title, holds that title's parts: three blades
        // for '叶片' and one part for each other title; the assembly cards use the same event names.
        foreach (var t in Titles)
            wt.equipPartGroupInfos.Add(new EquipPartGroupInfo { partOfName = "已安装" + t, partObjs = PartsOf(t) });
        var intro = turbine.AddComponent<IntroOfWindT>();
        intro.windTurbineContr = wt;

        // The accident turbine starts hidden, with the same 90° turn as the working one.
        var broken = Make("事故风力机", lab, active: false);
        broken.transform.rotation = Quaternion.Euler(0, 90, 0);
        var wb = broken.AddComponent<WindTrubineForBroken>();
        var down = Make("下部", broken);
        // Both halves start kinematic, so gravity leaves them in place until a script changes
        // that.
        var downRb = down.AddComponent<Rigidbody>(); downRb.isKinematic = true;
        var outside = Make("塔筒", broken, new Vector3(0, 10, 0));
        Mesh(outside);
        var up = Make("上部", broken, new Vector3(0, 21, 0));
        var upRb = up.AddComponent<Rigidbody>(); upRb.mass = 100; upRb.isKinematic = true;
        Box(up, new Vector3(3, 2, 6));
        up.AddComponent<UpPartContr>();
        // Wheel and axis are children of the upper part, already at height 21, so only the 3.5
        // forward offset is needed.
        var bwheel = Make("事故风轮", up, new Vector3(0, 0, 3.5f));
        var baxis = Make("事故轴", up, new Vector3(0, 0, 3.5f));
        baxis.transform.rotation = Quaternion.Euler(90, 0, 0);
        wb.upRb = upRb; wb.downRb = downRb; wb.outside = outside;
        wb.upPart = up.transform; wb.downPart = down.transform; wb.mainPart = outside.transform;
        wb.wheel = bwheel.transform; wb.axisObj = baxis.transform;
        wb.explosionPoint = Make("爆炸点", broken, new Vector3(0, 18, -3)).transform;
        wb.explosionPointForAll = Make("整体爆炸点", broken, new Vector3(0, 2, 0)).transform;
        wb.smoke = Make("烟", up, new Vector3(0, 1, 0)).AddComponent<ParticleSystem>();
        wb.fire = Make("火", up, new Vector3(0, 1, 0)).AddComponent<ParticleSystem>();
        var bladeContrs = new List<BladeContr>();
        var brokenContrs = new List<BrokenBladeContr>();
        // For each blade slot: a BladeContr with a normal and a hidden broken variant, and a
        // separate holder whose kinematic trigger piece carries a BladeTrigger pointing back at
        // that same BladeContr; both arrays share the slot index.
        for (int i = 0; i < 3; i++)
        {
            var blade = Make("事故叶片" + (i + 1), bwheel, bladeAt[i]);
            var bc = blade.AddComponent<BladeContr>();
            bc.normalBlade = Make("正常叶片" + (i + 1), blade);
            bc.brokenBlade = Make("断裂叶片" + (i + 1), blade, active: false);
            bladeContrs.Add(bc);
            var holder = Make("断叶" + (i + 1), bwheel, bladeAt[i]);
            var bbc = holder.AddComponent<BrokenBladeContr>();
            var piece = Make("飞出叶片" + (i + 1), holder);
            var rb = piece.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.mass = 10;
            Box(piece, new Vector3(1, 8, 1), true);
            piece.AddComponent<BladeTrigger>().bladeContr = bc;
            bbc.upBladeRB = rb; bbc.upBlade = piece.transform;
            brokenContrs.Add(bbc);
        }
        wb.bladeContrs = bladeContrs.ToArray();
        wb.brokenBladeContrs = brokenContrs.ToArray();

        var curve = Make("粒子曲线", lab, new Vector3(-20, 5, 0));
        curve.AddComponent<ParticleSystem>();
        var pc = curve.AddComponent<ParticalContr>();
        // Three control points at local (0, 0, 0), (5, 10, 0) and (10, 0, 0).
        pc.controlPoints = new[] { Make("控制点1", curve).transform, Make("控制点2", curve, new Vector3(5, 10, 0)).transform, Make("控制点3", curve, new Vector3(10, 0, 0)).transform };

        // 海上风力机场景
        var sea = Make("海上风力机场景"); sea.SetActive(false); roots.Add(sea);
        var boat = Make("船", sea, new Vector3(0, 0, -30));
        boat.AddComponent<Rigidbody>().useGravity = false;
        boat.AddComponent<BoatContr>();
        ShowTurbine("海上风力机", sea);
        var seaCam = Make("海上摄像机", sea, new Vector3(0, 10, -60));
        seaCam.AddComponent<Camera>();
        // The reset pose is a separate object at the camera's own starting position.
        seaCam.AddComponent<ResetCamera>().startPos = Make("海上摄像机起点", sea, new Vector3(0, 10, -60)).transform;

        // 陆地风力机场景
        var land = Make("陆地风力机场景"); land.SetActive(false); roots.Add(land);
        var landGround = Make("陆地地面", land, new Vector3(0, -0.5f, 0));
        landGround.tag = "Plane";
        Box(landGround, new Vector3(400, 1, 400));
        var body = Make("角色", land, new Vector3(0, 0, -30));
        body.AddComponent<Rigidbody>();
        // The 1×2×1 box raised by 1 spans the character from its feet at y 0 up to 2.
        Box(body, new Vector3(1, 2, 1)).center = new Vector3(0, 1, 0);
        body.AddComponent<FirstPersonMovement>();
        var check = Make("地面检测", body).AddComponent<GroundCheck>();
        // Jump's groundCheck and FirstPersonLook's character are private fields, so Set writes
        // them by reflection.
        Set(body.AddComponent<Jump>(), "groundCheck", check);
        var eye = Make("角色摄像机", body, new Vector3(0, 1.6f, 0));
        eye.AddComponent<Camera>();
        Set(eye.AddComponent<FirstPersonLook>(), "character", body.transform);
        eye.AddComponent<Zoom>();
        ShowTurbine("陆地风力机", land);

        // 粒子
        var pmObj = Make("ParticleManager"); roots.Add(pmObj);
        var pm = pmObj.AddComponent<ParticleManager>();
        pm.speedP = Make("ParticleLine", pmObj).AddComponent<ParticleSystem>();
        pm.throughP = Make("粒子隧道", pmObj, active: false).AddComponent<ParticleSystem>();
        var rotatePs = new List<ParticleSystem>();
        // The three rotation emitters sit under the working turbine at the rotor's position, not
        // under ParticleManager.
        for (int i = 0; i < 3; i++) rotatePs.Add(Make("旋转粒子" + (i + 1), turbine, new Vector3(0, 21, 3.5f)).AddComponent<ParticleSystem>());
        pm.rotatePs = rotatePs.ToArray();
        // Fourteen colours run from blue through cyan (color4), green (color7) and yellow (color8)
        // to red (color14).
        Color C(float r, float g, float b) => new Color(r, g, b);
        pm.color1 = C(0, 0, 1); pm.color2 = C(0, 0.3f, 1); pm.color3 = C(0, 0.6f, 1); pm.color4 = C(0, 1, 1);
        pm.color5 = C(0, 1, 0.6f); pm.color6 = C(0, 1, 0.3f); pm.color7 = C(0, 1, 0);
        pm.color8 = C(1, 1, 0); pm.color9 = C(1, 0.85f, 0); pm.color10 = C(1, 0.7f, 0); pm.color11 = C(1, 0.55f, 0);
        pm.color12 = C(1, 0.4f, 0); pm.color13 = C(1, 0.2f, 0); pm.color14 = C(1, 0, 0);

        var volumeObj = Make("Volume"); roots.Add(volumeObj);
        var volume = volumeObj.AddComponent<Volume>();
        // The profile holds one Bloom effect; BloomController receives the volume that holds it.
        volume.profile.components.Add(new Bloom());
        volumeObj.AddComponent<BloomController>().volume = volume;

        // 摄像机
        var camObj = Make("主摄像机"); roots.Add(camObj);
        // Camera.main finds the camera by this tag, and Host.Drag projects through Camera.main.
        camObj.tag = "MainCamera";
        camObj.AddComponent<Camera>();
        var start = Make("摄像机起点"); roots.Add(start);
        start.transform.position = new Vector3(50, 30, 30);
        // The start point at (50, 30, 30) faces (0, 15, 0), partway up the turbine.
        Face(start, new Vector3(0, 15, 0));
        var smooth = camObj.AddComponent<SmoothMovement>();
        smooth.startPos = start.transform;
        var poses = new List<CameraMovePose>();
        // Look targets per title, with the first blade standing for all three; BuildUI reuses this
        // map as the drop areas for the assembly cards.
        var look = new Dictionary<string, GameObject> { { "塔架", tower }, { "叶片", blades[0].gameObject }, { "轮毂", hub }, { "机箱", box } };
        Vector3[] poseAt = { new Vector3(25, 10, 25), new Vector3(20, 26, 5), new Vector3(12, 21, 2), new Vector3(10, 25, 10) };
        for (int i = 0; i < 4; i++)
        {
            // Pose points are children of the lab but are placed in world coordinates.
            var at = Make(Titles[i] + "机位", lab); at.transform.position = poseAt[i];
            poses.Add(new CameraMovePose { _name = Titles[i], _targetPos = at.transform, _lookTarget = look[Titles[i]].transform });
        }
        smooth.cameraMovePoses = poses.ToArray();
        camObj.AddComponent<MouseRotationController>().startPos = start.transform;

        // Must run before sceneInfos, which fetch the scene buttons from objects and would throw
        // KeyNotFoundException without them.
        BuildUI(roots, intro, look);

        game.sceneInfos = new[]
        {
            new SceneInfo { SceneName = "实验场景", SceneObject = lab, baseButton = objects["实验场景按钮"].GetComponent<BaseButtonContr>() },
            new SceneInfo { SceneName = "海上风力机场景", SceneObject = sea, baseButton = objects["海上风力机场景按钮"].GetComponent<BaseButtonContr>() },
            new SceneInfo { SceneName = "陆地风力机场景", SceneObject = land, baseButton = objects["陆地风力机场景按钮"].GetComponent<BaseButtonContr>() },
        };
        game.normalWindTrubine = turbine;
        game.brokenWindTrubine = broken;

        // 场景加载：依次激活根物体
        foreach (var r in roots) if (r != sea && r != land) r.SetActive(true);
    }

    void ShowTurbine(string name, GameObject parent)
    {
        // Display turbines stand 40 ahead in local z, with rotor and axis at height 21 and 3.5
        // forward.
        var g = Make(name, parent, new Vector3(0, 0, 40));
        var show = g.AddComponent<WindTurbineForShow>();
        show.wheel = Make(name + "风轮", g, new Vector3(0, 21, 3.5f)).transform;
        show.axisObj = Make(name + "轴", g, new Vector3(0, 21, 3.5f)).transform;
        show.axisObj.localRotation = Quaternion.Euler(90, 0, 0);
    }

    void BuildUI(List<GameObject> roots, IntroOfWindT intro, Dictionary<string, GameObject> parts)
    {
        // Added to roots last, so the UI wakes after every other root.
        var canvas = Make("Canvas"); roots.Add(canvas);
        var ui = canvas.AddComponent<UIManager>();
        ui.coverPage = Make("封面", canvas);
        UIButton("开始按钮", ui.coverPage, "游戏开始");
        ui.blackPanel = Make("黑幕", canvas, active: false).AddComponent<CanvasGroup>();

        var sceneGroup = Make("场景按钮组", canvas);
        sceneGroup.AddComponent<BaseButtonGroup>();
        // Button names end in '按钮' and their events are the bare scene names, matching the lookups
        // that build sceneInfos.
        foreach (var s in new[] { "实验场景", "海上风力机场景", "陆地风力机场景" }) UIButton(s + "按钮", sceneGroup, s);
        // The quit button has no BaseButtonContr; its click calls QuitGame directly.
        UIButton("退出按钮", canvas).onClick.AddListener(ui.QuitGame);

        // Built without Panel<T>, so unlike its child panels the main panel starts shown.
        var main = Make("主面板", canvas).AddComponent<NormalPanel>();
        main.panelName = "主面板";
        var mainObj = main.gameObject;

        // 风力机介绍
        var introPanel = Panel<BGAndPreparePanel>("风力机介绍", mainObj);
        foreach (var t in Titles) UIButton(t, introPanel.gameObject, t);
        var boxObj = Make("信息框", introPanel.gameObject);
        var msg = boxObj.AddComponent<DynamicMessageBox>();
        msg.titleText = Label("信息标题", boxObj);
        msg.messageText = Label("信息内容", boxObj);
        intro.dynamicMessageBox = msg;
        var pagesObj = Make("翻页", introPanel.gameObject);
        var pages = pagesObj.AddComponent<ChangePage>();
        // Only the first of the three pages starts shown.
        for (int i = 1; i <= 3; i++) pages.panels.Add(Make("第" + i + "页", pagesObj, active: i == 1));
        UIButton("下一页", pagesObj).onClick.AddListener(pages.Next);
        UIButton("上一页", pagesObj).onClick.AddListener(pages.Pre);

        // 组装风力机
        var equip = Panel<EquipWindTPanel>("组装风力机", mainObj);
        var prefabs = Make("预制体"); // 不在场景中显示，只作为拖拽生成的原型
        foreach (var t in Titles)
        {
            var card = Make(t + "卡片", equip.gameObject).AddComponent<DragObject>();
            // The model's own active flag is on while its root stays off; EngineLoop.Copy gives a
            // copy its source's own flag, so spawned copies appear though the prototype never
            // does.
            var model = Make(t + "模型", prefabs);
            Mesh(model);
            card.objectToSpawn = model;
            // Each card drops onto the part of the same title, and its event name matches that
            // title's part group.
            card.targetArea = parts[t].transform;
            card.EquipTriggerEvent = "已安装" + t;
        }

        var prepare = Panel<ExperimentPreparePanel>("实验准备", mainObj);

        // 实验原理
        var principle = Panel<ExperimentalPrinciplePanel>("实验原理", mainObj);
        var po = principle.gameObject;
        var tabs = new[] { "常见事故", "来流攻角", "风速", "材料", "叶片类型" };
        // Tab buttons send their tab names; childPanels is later listed in the same order as tabs.
        foreach (var t in tabs) UIButton(t + "选项卡", po, t);
        var accidents = Panel<NormalPanel>("常见事故", po);
        foreach (var a in new[] { "基础事故", "机舱着火", "叶片事故", "塔筒事故" }) UIButton(a, accidents.gameObject, a);
        var inflow = Panel<NormalPanel>("来流攻角", po);
        var groupObj = Make("攻角组", inflow.gameObject);
        var group = groupObj.AddComponent<ToggleGroup>();
        groupObj.AddComponent<ToggleListenner>();
        foreach (var label in new[] { "15°", "30°", "45°" })
        {
            var toggleObj = Make(label, groupObj);
            // The three angle toggles share one ToggleGroup.
            toggleObj.AddComponent<Toggle>().group = group;
            Make(label + "标签", toggleObj).AddComponent<Text>().text = label;
        }
        var wind = Panel<NormalPanel>("风速", po);
        var sliderObj = Make("风速滑条", wind.gameObject);
        var slider = sliderObj.AddComponent<Slider>();
        // Wind speed runs from 0 to 10 in whole steps.
        slider.minValue = 0; slider.maxValue = 10; slider.wholeNumbers = true;
        var sc = sliderObj.AddComponent<SliderContr>();
        sc.slider = slider;
        sc.text = Label("风速标签", wind.gameObject);
        principle.childPanels = new BasePanel[] { accidents, inflow, wind, Panel<NormalPanel>("材料", po), Panel<NormalPanel>("叶片类型", po) };

        var structural = Panel<StructuralResponseAnalysisPanel>("叶片结构响应分析", mainObj);
        var flow = Panel<StressResponseAnalysisPanel>("叶片流场响应分析", mainObj);

        // 测试
        var test = Panel<TestPanel>("测试", mainObj);
        test.testList = Resources.Load<TestList>("New Test List");
        test.questionDesc = Label("题目", test.gameObject);
        test.numDescText = Label("题号", test.gameObject);
        var options = new List<OptionInfo>();
        // Four options in the order A to D, the order ChooseType lists them in.
        foreach (var o in new[] { "A", "B", "C", "D" })
        {
            var opt = Make("选项" + o, test.gameObject);
            opt.AddComponent<Toggle>();
            Label("选项" + o + "内容", opt);
            options.Add(opt.AddComponent<OptionInfo>());
        }
        test.optionInfos = options.ToArray();
        UIButton("下一题", test.gameObject).onClick.AddListener(test.Next);
        UIButton("上一题", test.gameObject).onClick.AddListener(test.Previous);

        // 结果
        var result = Panel<NormalPanel>("结果", mainObj);
        var rp = Make("结果页", result.gameObject).AddComponent<ResultPanel>();
        rp.resultInfoPanel = Make("结果信息", rp.gameObject);
        rp.showResultInfoButton = UIButton("查看结果", rp.gameObject);

        // Child panel order: introduction, assembly, preparation, principle, the two analyses,
        // test, result.
        main.childPanels = new BasePanel[] { introPanel, equip, prepare, principle, structural, flow, test, result };
        ui.defaultPanel = new BasePanel[] { main };

        // 左侧菜单
        var left = Make("左侧菜单", canvas);
        var leftContr = left.AddComponent<LeftUIGroupContr>();
        var menu = new Dictionary<string, string[]>
        {
            { "风力机认知", new[] { "风力机介绍", "组装风力机" } },
            { "实验", new[] { "实验准备", "实验原理", "叶片结构响应分析", "叶片流场响应分析" } },
            { "考核", new[] { "测试", "结果" } },
        };
        foreach (var m in menu)
        {
            // A group's top button passes an empty event name; its sub-buttons send names equal to
            // the panels' panelName values, such as '测试'.
            var bg = new ButtonGroup { btnName = m.Key, btnNormal = UIButton(m.Key, left, ""), buttons = new List<Button>() };
            foreach (var sub in m.Value) bg.buttons.Add(UIButton(sub, left, sub));
            leftContr.buttonGroups.Add(bg);
        }
        // Roam mode hides the left menu and the main panel.
        ui.roamModeHidingObjs = new[] { left, mainObj };
    }
}
