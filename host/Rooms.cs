// Unity's scenes and prefabs, built in code: each room and prefab holds what the scripts look up by
// name or have wired into their public fields. Art is blank materials named after their slot.
using UnityEngine;
using UnityEngine.UI;

public static class Rooms
{
    /// <summary>
    /// Room builders run inside Engine.Load before any Awake; prefab builders run inside
    /// Instantiate, which then renames and places what they return.
    /// </summary>
    public static void Register()
    {
        Engine.Rooms["room_load"] = () => Make("ADS_Unity").AddComponent<Scr_LoadAds>();
        Engine.Rooms["room_play"] = () =>
        {
            var play = Make("Canvas").AddComponent<Scr_Rm_Play>();
            // Panel_load starts inactive, so GameObject.Find and the host's Find miss it until a
            // script turns it on.
            play.Panel_load = Make("Panel_load", play.gameObject, active: false);
        };
        Engine.Rooms["room_collection"] = () =>
        {
            var canvas = Make("Canvas");
            var collection = canvas.AddComponent<Scr_Load_Collection>();
            collection.objview = Make("View", canvas);
            var arrows = Make("Arrows", canvas);
            collection.btn_left = Make("btn_left", arrows);
            collection.btn_right = Make("btn_right", arrows);
            Textures();
        };
        Engine.Rooms["room_mode"] = () =>
        {
            var mode = Make("Canvas").AddComponent<Scr_Mode>();
            mode.Panel_load = Make("Panel_load", mode.gameObject, active: false);
        };
        Engine.Rooms["room_land1"] = Cabinet;
        // All six prize sets share one builder; Instantiate names each copy after its key, e.g.
        // set_doll4(Clone), so only the name tells them apart.
        for (int i = 1; i <= 6; i++) Engine.Prefabs["set_doll" + i] = DollSet;
        // The foreach variable is a fresh one on each pass, so each lambda keeps its own kind.
        foreach (var kind in new[] { "Bunny", "Cat", "Bear" }) Engine.Prefabs["Panel_" + kind] = () => Entry(kind);
        Engine.Prefabs["Panel_Show_Status"] = ShowStatus;
    }

    static void Cabinet()
    {
        // The claw has a Rigidbody but no Collider, so only its arm cubes take part in the overlap
        // checks.
        var claw = Make("Claw");
        claw.AddComponent<Rigidbody>();
        var mc = claw.AddComponent<Scr_Doll_Mc>();
        mc.Main_Mc = claw;
        mc.leser = Make("leser", claw, active: false);
        // The arms sit about 0.4 from the claw's center and about 120 degrees apart: (0.4, 0) and
        // (-0.2, ±0.35), since 0.2² + 0.35² ≈ 0.4².
        mc.doll_mc1 = Arm("doll_mc1", claw, 0.4f, 0f);
        mc.doll_mc2 = Arm("doll_mc2", claw, -0.2f, 0.35f);
        mc.doll_mc3 = Arm("doll_mc3", claw, -0.2f, -0.35f);
        mc.mc_jun = 2f;

        var canvas = Make("Canvas");
        var ui = canvas.AddComponent<Scr_UI_Game>();
        // The cameras are root objects, not under the canvas, and Cam1 alone starts active.
        ui.Cam1 = Make("Cam1");
        ui.Cam2 = Make("Cam2", active: false);
        ui.Cam3 = Make("Cam3", active: false);
        ui.Cam4 = Make("Cam4", active: false);
        ui.Panel_Cam = Make("Panel_Cam", canvas);
        ui.Panel_Control = Make("Panel_Control", canvas);
        ui.Panel_ControlMove = Make("Panel_ControlMove", canvas);
        ui.text_gold = Label("text_gold", canvas);
        var reward = Make("Btn_Reward", canvas).AddComponent<Scr_BtnReward>();
        reward.text_time = Label("text_time", reward.gameObject);

        // The cabinet gets its own ad object, with an inactive reward panel under it.
        var ads = Make("ADS_Unity").AddComponent<Scr_LoadAds>();
        ads.Panel_Reward = Make("Panel_Reward", ads.gameObject, active: false);
        // The box point sits at (1.5, 4, 1.5), straight above the Hold box at (1.5, 0.5, 1.5).
        Make("Point_Doll_BOx", null, 1.5f, 4f, 1.5f);
        var hold = Make("Hold", null, 1.5f, 0.5f, 1.5f);
        // Two unit boxes overlap when their centers are less than 1 apart on every axis, so a doll
        // counts as inside Hold within that distance of (1.5, 0.5, 1.5).
        hold.tag = "Hold";
        hold.AddComponent<Collider>();
        Textures();
        Make("Main Camera").AddComponent<Scr_Camera>();
    }

    /// <summary>An arm of the claw with its three contact cubes, the lowest last.</summary>
    static GameObject Arm(string name, GameObject claw, float x, float z)
    {
        var arm = Make(name, claw, x, 0f, z);
        for (int i = 1; i <= 3; i++)
        {
            // Cubes hang 0.3, 0.6 and 0.9 below the arm, each with a 0.2 box reaching 0.1 each way
            // from its center.
            var cube = Make("Cube" + i, arm, 0f, -0.3f * i, 0f);
            cube.AddComponent<Scr_Chk_Collision>();
            cube.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        }
        return arm;
    }

    static void Textures()
    {
        // A root object, not under the canvas, so it does not count among the canvas's children.
        var store = Make("Stor_Texture").AddComponent<Scr_Texture>();
        store.face_texture = Materials("face_texture", 28);
        store.bunny_texture = Materials("bunny_texture", 14);
        store.cat_texture = Materials("cat_texture", 14);
        store.bear_texture = Materials("bear_texture", 14);
        store.black = new Material("black");
    }

    static Material[] Materials(string slot, int count)
    {
        var materials = new Material[count];
        // Names follow slot[index], e.g. face_texture[5], which is the name a renderer shows once
        // a script assigns that material.
        for (int i = 0; i < count; i++) materials[i] = new Material(slot + "[" + i + "]");
        return materials;
    }

    static GameObject DollSet()
    {
        var set = Make("set_doll");
        // Local positions, so the dolls move with wherever the set is instantiated; each unit box
        // spans 0 to 1 in height around its 0.5 center.
        Doll("Bunny", set, -1f, -1f);
        Doll("Cat", set, 0f, 0f);
        Doll("Bear", set, -1f, 1f);
        return set;
    }

    static void Doll(string kind, GameObject set, float x, float z)
    {
        var root = Make(kind, set, x, 0.5f, z);
        root.tag = "Doll";
        root.AddComponent<Collider>();
        var doll = root.AddComponent<Scr_Doll>();
        doll.NameObj = kind;
        doll.mainObj = root;
        // Body and face are separate children, each with its own renderer.
        doll.objbody = Skin("objbody", root);
        doll.objface = Skin("objface", root);
    }

    static GameObject Entry(string kind)
    {
        var panel = Make("Panel_" + kind);
        var entry = panel.AddComponent<Scr_Load_Doll>();
        entry.NameObj = kind;
        entry.objbody = Skin("objbody", panel);
        entry.objface = Skin("objface", panel);
        entry.txt_code = Label("txt_code", panel);
        entry.txt_num = Label("txt_num", panel);
        return panel;
    }

    static GameObject ShowStatus()
    {
        var panel = Make("Panel_Show_Status");
        var status = panel.AddComponent<Scr_Show_Status>();
        status.objBear = Model("objBear", panel);
        status.objBunny = Model("objBunny", panel);
        status.objCat = Model("objCat", panel);
        status.text_name = Label("text_name", panel);
        status.text_num = Label("text_num", panel);
        return panel;
    }

    /// <summary>A doll model: child 1 holds the body renderer, then the face renderer.</summary>
    static GameObject Model(string name, GameObject panel)
    {
        // Starting inactive hides the whole model until a script turns it on.
        var model = Make(name, panel, active: false);
        model.AddComponent<Animator>();
        Make("armature", model);
        var mesh = Make("mesh", model);
        Skin("body", mesh);
        Skin("face", mesh);
        return model;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
    {
        // Each new GameObject joins Engine.Objects as it is constructed, so creation order here is
        // the order that Find and NAME#N count in.
        var go = new GameObject(name) { active = active };
        // SetParent keeps the world position, so the local offset is set only afterwards, making
        // x, y and z relative to the parent.
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Skin(string name, GameObject parent)
    {
        var go = Make(name, parent);
        // The renderer starts with no material, and show prints an empty name until a script
        // assigns one.
        go.AddComponent<Renderer>();
        return go;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();
}
