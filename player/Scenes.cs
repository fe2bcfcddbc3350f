// The engine's scenes, built in code: what LoadScene and MainScene hold, registered with the
// engine stand-in's scene loader.
using System.Collections.Generic;
using PathologicalGames;
using proHappyBlockCut;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name is bound to the method that builds it. Start hands one of these names to
    /// Engine.LoadScene.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("LoadScene", BuildLoadScene);
        Engine.RegisterScene("MainScene", BuildMainScene);
    }

    /// <summary>
    /// The RectTransform is added before parenting. SetParent with false keeps the node's local
    /// values rather than its world position.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool rect = false)
    {
        var go = new GameObject(name);
        if (rect) go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static Transform Canvas()
    {
        // Each call makes a new canvas and a new EventSystem, both as roots. The canvas scales
        // from a 1080×1920 reference.
        var canvas = Node("Canvas", null, true);
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        Node("EventSystem", null).AddComponent<EventSystem>();
        return canvas.transform;
    }

    /// <summary>The consent panel: a toggle and four buttons.</summary>
    static void BuildLoadScene()
    {
        // The panel's fields point at children named after them, so the player's "click agreeBtn"
        // and "click choose" reach these components.
        var panel = Node("PanelLoad", Canvas(), true);
        var load = panel.AddComponent<PanelLoad>();
        load.choose = Node("choose", panel.transform, true).AddComponent<Toggle>();
        load.agreeBtn = Node("agreeBtn", panel.transform, true).AddComponent<Button>();
        load.refuseBtn = Node("refuseBtn", panel.transform, true).AddComponent<Button>();
        load.protocolBtn = Node("protocolBtn", panel.transform, true).AddComponent<Button>();
        load.privacyBtn = Node("privacyBtn", panel.transform, true).AddComponent<Button>();
    }

    static AudioSource Audio(string name, Transform parent) => Node(name, parent).AddComponent<AudioSource>();

    /// <summary>Cameras, the canvas with its Normal and Tips layers and the UI pool, the board groups, the audio and MainMono.</summary>
    static void BuildMainScene()
    {
        var camera = Node("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The main camera sits at (1, 7, -3), tilted 60 degrees down about x.
        camera.transform.position = new Vector3(1, 7, -3);
        camera.transform.rotation = Quaternion.Euler(60, 0, 0);
        var uiCamera = Node("UICamera", null).AddComponent<Camera>();

        var canvas = Canvas();
        Node("Normal", canvas, true);
        var tips = Node("Tips", canvas, true);
        // The pool hangs under Tips. Its prefab list is filled from the four Resources/Pool
        // objects named below.
        var pool = Node("UIPool", tips.transform, true).AddComponent<SpawnPool>();
        pool.poolName = "UIPool";
        foreach (var name in new[] { "Tip", "HD_Diamond", "HD_Fly", "XJ_Fly" })
            pool.prefabs.Add(Resources.Load<GameObject>("Pool/" + name).transform);

        var bg = Node("Bg", null);
        // Nine background pieces are laid out as a 3×3 grid. The name index is x*3+z, so x=1, z=2
        // gives Bg5 at (1, -0.5, 2), half a unit below the cell.
        for (int x = 0; x < 3; x++)
            for (int z = 0; z < 3; z++)
            {
                var piece = Node("Bg" + (x * 3 + z), bg.transform);
                piece.transform.position = new Vector3(x, -0.5f, z);
                piece.AddComponent<MeshRenderer>();
            }

        // MainMono's fields are filled by hand here. BoxGroup is made a root, which is why
        // Player.Show prints positions for the blocks under it.
        var main = Node("MainMono", null);
        var mono = main.AddComponent<MainMono>();
        mono.m_tranCanvas = canvas;
        mono.m_tranEffectGroup = Node("EffectGroup", null).transform;
        mono.m_tranBg = bg.transform;
        mono.m_tranBoxGroup = Node("BoxGroup", null).transform;
        mono.m_renGet = new RenderTexture(256, 256, 24);
        mono.m_renWin = new RenderTexture(256, 256, 24);
        mono.m_auBG = Audio("BG", main.transform);
        mono.m_auFront = Audio("Front", main.transform);
        mono.m_auFrontLoop = Audio("FrontLoop", main.transform);
        // The pooled effect list starts empty.
        mono.m_listAudio = new List<AudioSource>();
        mono.AudioNumber = 5;
        mono.UICamera = uiCamera;
        mono.defaultHouseBgColor = new[] { new Color(1, 1, 1), new Color(0.9f, 0.9f, 0.9f) };
    }
}
