// The engine's scene and prefab files are not part of the source: the host lays out, by name,
// the scenes and every prefab and resource the game loads or references, with blank placeholder
// art. Objects are named after the fields that hold them; menu buttons after the names the menus
// look up. The numbers are the host's, chosen so that a round is playable.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// This must run before the first Engine.LoadScene, as Main does. Scenes are stored as builders
    /// that lay out their objects only when loaded. Each asset is stored as a factory under the
    /// name that prefab() later passes to Resources.Load.
    /// </summary>
    public static void Register()
    {
        scene("splash", splash);
        scene("main", main);
        scene("ingame", ingame);
        // The fade layer gets only a MeshRenderer with a fresh material, and no sprite or text.
        Engine.RegisterAsset("fade_layer", () => renderer(new GameObject("fade_layer")).gameObject);
        Engine.RegisterAsset("SpriteMeshMaterial", () => new Material { name = "SpriteMeshMaterial" });
        Engine.RegisterAsset("edge_material", () => new Material { name = "edge_material" });
        Engine.RegisterAsset("edge_outside_material", () => new Material { name = "edge_outside_material" });
        Engine.RegisterAsset("audio/sfx/buy", () => clip("buy"));
        Engine.RegisterAsset("TrophyItem", trophyItem);
        Engine.RegisterAsset("OptionsMenu", optionsMenu);
        Engine.RegisterAsset("TrophyMessage", trophyMessage);
        Engine.RegisterAsset("MessageBox", messageBox);
        Engine.RegisterAsset("StretchableButton", stretchableButton);
        Engine.RegisterAsset("shapes", shapes);
        Engine.RegisterAsset("percentage", () => label("percentage", null, 0, 0, "").gameObject);
        Engine.RegisterAsset("statusText", () => label("statusText", null, 0, 0, "").gameObject);
        Engine.RegisterAsset("Countdown", countdown);
        Engine.RegisterAsset("WaveComplete", waveComplete);
        Engine.RegisterAsset("PauseMenu", pauseMenu);
        Engine.RegisterAsset("TutorialMessage", tutorialMessage);
        Engine.RegisterAsset("StoreMenu", storeMenu);
        Engine.RegisterAsset("ExtraTimeMenu", extraTimeMenu);
        Engine.RegisterAsset("GameOverMenu", gameOverMenu);
        // Each particle asset is a bare object holding one ParticleSystem.
        Engine.RegisterAsset("xpParticles", () => add<ParticleSystem>(new GameObject("xpParticles")).gameObject);
        Engine.RegisterAsset("levelUpParticles", () => add<ParticleSystem>(new GameObject("levelUpParticles")).gameObject);
    }

    static void scene(string name, Action build)
    {
        // Printing before building means every load of a scene, reloads included, is announced
        // ahead of anything its objects print while being built.
        Engine.RegisterScene(name, () => {
            Console.WriteLine("scene: " + name);
            build();
        });
    }

    // Helpers for the layout.

    static T add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>
    /// This works only for names whose factory returns a GameObject; loading a Material name here
    /// would fail the cast.
    /// </summary>
    static GameObject prefab(string name) { return (GameObject)Resources.Load(name); }

    /// <summary>
    /// Each call makes a new clip, so two clips with the same name are still separate objects.
    /// </summary>
    static AudioClip clip(string name) { return new AudioClip { name = name }; }

    static GameObject obj(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x, y and z are taken relative to the parent,
        // or to the world when parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Renderer renderer(GameObject go)
    {
        Renderer r = add<MeshRenderer>(go);
        // Each renderer gets its own new material, so changing one does not change another.
        r.sharedMaterial = new Material();
        return r;
    }

    static T sprite<T>(string name, Transform parent, float x, float y, float w, float h) where T : tk2dBaseSprite, new()
    {
        GameObject go = obj(name, parent, x, y);
        renderer(go);
        T s = add<T>(go);
        // The sprite takes its object's name, so a button called playButton shows the sprite
        // playButton.
        s.spriteName = name;
        s.size = new Vector2(w, h);
        return s;
    }

    static tk2dSlicedSprite sliced(string name, Transform parent, float x, float y, float w, float h)
    {
        tk2dSlicedSprite s = sprite<tk2dSlicedSprite>(name, parent, x, y, w, h);
        // Sliced sprites also take their size as dimensions.
        s.dimensions = new Vector2(w, h);
        return s;
    }

    static tk2dTextMesh label(string name, Transform parent, float x, float y, string text)
    {
        GameObject go = obj(name, parent, x, y);
        renderer(go);
        tk2dTextMesh t = add<tk2dTextMesh>(go);
        t.text = text;
        return t;
    }

    static tk2dUIItem button(string name, Transform parent, float x, float y)
    {
        // Every button is a 120 by 60 sprite with a collider of the same size and zero depth.
        tk2dUIItem item = add<tk2dUIItem>(sprite<tk2dSprite>(name, parent, x, y, 120, 60).gameObject);
        add<BoxCollider>(item.gameObject).size = new Vector3(120, 60, 0);
        UIButtonPress press = add<UIButtonPress>(item.gameObject);
        press.uiItem = item;
        // The pressed sprite is the button's name plus _down, for example playButton_down.
        press._buttonUpSprite = name;
        press._buttonDownSprite = name + "_down";
        return item;
    }

    static void camera()
    {
        // The camera sits at z -10, in front of the layers at larger z.
        GameObject go = obj("camera", null, 0, 0, -10);
        add<Camera>(go);
        add<tk2dCamera>(go);
    }

    static T menu<T>(string name, params string[] buttons) where T : MenuController, new()
    {
        // Menus sit at z -20, nearer the camera than the scene at z 0.
        GameObject go = obj(name, null, 0, 0, -20);
        T m = add<T>(go);
        m._popupSound = clip("popup");
        sliced("background", go.transform, 0, 0, 560, 700);
        // Buttons fill two columns at x -200 and 200, in rows 80 apart starting at y -120. The
        // pause menu's fifth button, i = 4, lands at -200, -280.
        for (int i = 0; i < buttons.Length; ++i)
            button(buttons[i], go.transform, -200 + 400 * (i % 2), -120 - 80 * (i / 2));
        return m;
    }

    // Scenes.

    static void splash()
    {
        camera();
        GameObject logo = sprite<tk2dSprite>("logo", null, 0, 0, 300, 200).gameObject;
        // The splash controller sits on the logo sprite itself.
        add<SplashController>(logo)._logoSound = clip("logo");
        add<BackManager>(obj("BackManager", null, 0, 0));
        // The object must be named InAppManager, because the billing class in this document finds
        // it by that name to deliver onTransactionComplete.
        add<InAppManager>(obj("InAppManager", null, 0, 0))._AndroidInAppKey = "";
    }

    static void main()
    {
        camera();
        GameObject go = obj("mainMenu", null, 0, 0);
        MainMenuController m = add<MainMenuController>(go);
        Transform t = go.transform;
        m._background = sprite<tk2dTiledSprite>("background", t, 0, 0, 640, 960);
        // It is moved back to z 10 after creation, so it lies behind the menu items at z 0.
        m._background.transform.localPosition = new Vector3(0, 0, 10);
        m._title = sprite<tk2dSprite>("title", t, 0, 300, 400, 150);
        m._levelLabel = label("levelLabel", t, 0, 180, "");
        m._playButton = button("playButton", t, 0, 60);
        GameObject area = obj("scrollableArea", t, 0, -120);
        m._scrollableArea = add<tk2dUIScrollableArea>(area);
        // The scroll content is an empty child of the area, so anything added to it is positioned
        // relative to the area.
        m._scrollableArea.contentContainer = obj("content", area.transform, 0, 0);
        m._scrollableAreaBackground = sliced("scrollableAreaBackground", area.transform, 0, 0, 480, 160);
        // At z 1, the background stays behind the content container at z 0.
        m._scrollableAreaBackground.transform.localPosition = new Vector3(0, 0, 1);
        // The masks sit 400 to either side of the area's centre.
        m._leftMask = add<tk2dUIMask>(obj("leftMask", area.transform, -400, 0));
        m._rightMask = add<tk2dUIMask>(obj("rightMask", area.transform, 400, 0));
        m._leftScrollButton = button("leftScrollButton", t, -280, -120);
        m._rightScrollButton = button("rightScrollButton", t, 280, -120);
        m._trophyItemPrefab = prefab("TrophyItem");
        m._arrowScrollVelocity = 900;
        m._optionsButton = button("optionsButton", t, -200, -280);
        m._achievementsButton = button("achievementsButton", t, 0, -280);
        m._leaderboardsButton = button("leaderboardsButton", t, 200, -280);
        m._moreGamesButton = button("moreGamesButton", t, -100, -380);
        m._facebookButton = button("facebookButton", t, 100, -380);
        m._mainMenuMusic = clip("music");
    }

    static void ingame()
    {
        camera();
        // The timer comes first, so that its Start has run when the game's Start resets it.
        Timer timer = add<Timer>(label("timer", null, 0, 440, "").gameObject);
        GameObject go = obj("game", null, 0, 0);
        GameController g = add<GameController>(go);
        WaveManager waves = add<WaveManager>(go);
        // Child 0 is the square and child 1 is the tower with its top. WaveManager picks
        // _shapes[count % 2], so waves 1, 3 and 5 get the square and waves 2, 4 and 6 get the
        // tower.
        waves._shapes = new GameObject[] { prefab("shapes").transform.GetChild(0).gameObject, prefab("shapes").transform.GetChild(1).gameObject };
        g._waveManager = waves;
        g._timer = timer;
        g._pauseButton = button("pauseButton", null, 260, 440);
        g._waveCountLabel = label("waveCountLabel", null, -260, 440, "");
        // The start and end markers share z -5; the middle one sits one unit farther from the
        // camera, at -4.
        g._startObject = renderer(obj("startObject", null, 0, 0, -5)).gameObject;
        g._endObject = renderer(obj("endObject", null, 0, 0, -5)).gameObject;
        g._middleObject = renderer(obj("middleObject", null, 0, 0, -4)).gameObject;
        g._percentageObject = prefab("percentage");
        g._statusTextObject = prefab("statusText");
        g._audioPanIn = clip("pan_in");
        g._audioPanOut = clip("pan_out");
        g._audioSlice = new AudioClip[] { clip("slice_1"), clip("slice_2") };
        g._audioExtraTime = clip("extra_time");
        // The pan sits at z 5, and WaveManager adds _panOffset to the pan's position when it
        // places a shape, so each shape starts at z 4, one unit nearer the camera.
        g._pan = sprite<tk2dSprite>("pan", null, 0, 0, 440, 440).gameObject;
        g._pan.transform.localPosition = new Vector3(0, 0, 5);
        g._panOffset = new Vector3(0, 0, -1);
        g._fadeLayer = prefab("fade_layer");
        g._countdownPrefab = prefab("Countdown");
        g._waveCompletePrefab = prefab("WaveComplete");
        // The reward fields rise in step, from the minimum through the 40_45, 46 and 50 fields:
        // points go 10, 50, 80 and 100, and seconds go 1, 2, 3 and 5.
        g._waveTime = 20;
        g._continueTime = 10;
        g._minPoints = 10;
        g._minTime = 1;
        g._points40_45 = 50;
        g._points46 = 80;
        g._points50 = 100;
        g._time40_45 = 2;
        g._time46 = 3;
        g._time50 = 5;
    }

    // Prefabs.

    static GameObject trophyItem()
    {
        // The item root has no renderer. Its 100 by 100 collider matches the trophy sprite, and
        // the 30 by 30 badge sits at its upper right corner.
        GameObject go = new GameObject("TrophyItem");
        TrophyItem item = add<TrophyItem>(go);
        add<tk2dUIItem>(go);
        add<BoxCollider>(go).size = new Vector3(100, 100, 0);
        item._trophySprite = sprite<tk2dSprite>("trophySprite", go.transform, 0, 0, 100, 100);
        item._badge = sprite<tk2dSprite>("badge", go.transform, 40, 40, 30, 30).gameObject;
        item._levelLabel = label("levelLabel", go.transform, 0, -60, "");
        return go;
    }

    static tk2dUIToggleControl toggle(string name, Transform parent, float y, string key)
    {
        // A toggle is a button with a tk2dUIToggleControl bound to it, plus a label 150 to the
        // left whose text is the given key, such as options_sfx.
        tk2dUIItem item = button(name, parent, 0, y);
        tk2dUIToggleControl toggle = add<tk2dUIToggleControl>(item.gameObject);
        toggle.uiItem = item;
        label("label", item.transform, -150, 0, key);
        return toggle;
    }

    static GameObject optionsMenu()
    {
        OptionsMenu m = menu<OptionsMenu>("OptionsMenu", "close");
        m._SFXToggle = toggle("SFXToggle", m.transform, 100, "options_sfx");
        m._musicToggle = toggle("musicToggle", m.transform, 0, "options_music");
        return m.gameObject;
    }

    static GameObject trophyMessage()
    {
        TrophyMessage m = menu<TrophyMessage>("TrophyMessage", "close");
        m._titleLabel = label("titleLabel", m.transform, 0, 280, "trophy_title");
        m._trophyImage = sprite<tk2dSprite>("trophyImage", m.transform, 0, 130, 200, 200);
        m._unlockLabel = label("unlockLabel", m.transform, -40, -20, "trophy_unlock");
        m._levelLabel = label("levelLabel", m.transform, 200, -20, "");
        m._textLabel = label("textLabel", m.transform, 0, -70, "");
        return m.gameObject;
    }

    static GameObject messageBox()
    {
        // Message boxes sit at z -30, in front of the menus at -20.
        GameObject go = obj("MessageBox", null, 0, 0, -30);
        MessageBox m = add<MessageBox>(go);
        m._popupSound = clip("popup");
        m._background = sliced("background", go.transform, 0, 0, 520, 320);
        m._text = label("text", go.transform, 0, 60, "");
        // The close button sits at 230, 130, near the upper right corner of the 520 by 320
        // background.
        m._closeBtn = button("closeBtn", go.transform, 230, 130);
        return go;
    }

    static GameObject stretchableButton()
    {
        GameObject go = new GameObject("StretchableButton");
        StretchableButton b = add<StretchableButton>(go);
        tk2dUIItem item = add<tk2dUIItem>(go);
        // The collider keeps its default size here; Utils.FixColliderBounds can refit a collider
        // to the renderers under an item.
        add<BoxCollider>(go);
        b.Content = obj("Content", go.transform, 0, 0);
        // The offset component sits on Content, and the background and text are Content's
        // children, so any offset it applies moves both together.
        UIButtonPressOffset press = add<UIButtonPressOffset>(b.Content);
        press.uiItem = item;
        press._downOffset = new Vector3(0, -4, 0);
        b.Background = sliced("Background", b.Content.transform, 0, 0, 100, 60);
        b.Text = label("Text", b.Content.transform, 0, 0, "");
        return go;
    }

    // The shapes: opaque white regions of one atlas; the second has a child sprite on top.
    static GameObject shapes()
    {
        // One 512 by 256 atlas and one material serve every shape, so all their UVs are fractions
        // of that size.
        Texture2D atlas = new Texture2D(512, 256);
        Material material = new Material { mainTexture = atlas };
        GameObject all = new GameObject("shapes");
        tk2dSprite square = shape("square", all.transform, atlas, material, 0, 0, 200, 200);
        // The tower uses the same 200 by 200 region as the square, so both map to identical UVs.
        tk2dSprite tower = shape("tower", all.transform, atlas, material, 0, 0, 200, 200);
        // 140 is half the tower's height of 200 plus half the top's height of 80.
        shape("top", tower.transform, atlas, material, 256, 0, 80, 80).transform.localPosition = new Vector3(0, 140, 0);
        return all;
    }

    static tk2dSprite shape(string name, Transform parent, Texture2D atlas, Material material, int x, int y, int w, int h)
    {
        // The loops paint columns x to x + w - 1 and rows y to y + h - 1, so each region is
        // exactly w by h pixels.
        for (int i = x; i < x + w; ++i)
            for (int j = y; j < y + h; ++j)
                atlas.SetPixel(i, j, Color.white);
        tk2dSprite s = sprite<tk2dSprite>(name, parent, 0, 0, w, h);
        // For the square, u runs from 0 to 200/512 = 0.390625 and v from 0 to 200/256 = 0.78125;
        // for the top, u runs from 0.5 to 0.65625 and v from 0 to 0.3125.
        float u0 = x / (float)atlas.width, v0 = y / (float)atlas.height, u1 = (x + w) / (float)atlas.width, v1 = (y + h) / (float)atlas.height;
        // The corners go lower left, lower right, upper right, upper left.
        s.definition = new tk2dSpriteDefinition { material = material, uvs = new Vector2[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u1, v1), new Vector2(u0, v1) } };
        return s;
    }

    static GameObject countdown()
    {
        GameObject go = obj("Countdown", null, 0, 0, -15);
        // Countdown.Update counts only while this Animation reports that it is playing.
        add<Animation>(go);
        add<Countdown>(go)._label = label("label", go.transform, 0, 0, "");
        return go;
    }

    static GameObject waveComplete()
    {
        // The banner sits 250 above the centre at z -15, nearer the camera than the scene.
        GameObject go = obj("WaveComplete", null, 0, 250, -15);
        WaveComplete w = add<WaveComplete>(go);
        w._pointsLabel = label("pointsLabel", go.transform, -100, 0, "");
        w._timeLabel = label("timeLabel", go.transform, 100, 0, "");
        return go;
    }

    static GameObject pauseMenu()
    {
        return menu<PauseController>("PauseMenu", "play", "restart", "options", "store", "home").gameObject;
    }

    static GameObject tutorialMessage()
    {
        TutorialMessage m = menu<TutorialMessage>("TutorialMessage", "close");
        sprite<tk2dSprite>("tutorialImage", m.transform, 0, 100, 400, 300);
        return m.gameObject;
    }

    static tk2dUIItem inappButton(string name, Transform parent, float y)
    {
        tk2dUIItem item = button(name, parent, 0, y);
        InappButton b = add<InappButton>(item.gameObject);
        // The count uses a tk2d label and the price a plain TextMesh; Program.show prints the text
        // of both kinds.
        b._countLabel = label("countLabel", item.transform, -60, 0, "");
        b._priceLabel = add<TextMesh>(obj("priceLabel", item.transform, 60, 0));
        return item;
    }

    static GameObject storeMenu()
    {
        StoreController m = menu<StoreController>("StoreMenu", "close");
        m._removeAdsLabel = label("removeAdsLabel", m.transform, 0, 300, "store_remove_ads");
        m._info1Label = label("info1Label", m.transform, 0, 250, "store_info_1");
        m._info2Label = label("info2Label", m.transform, 0, 210, "store_info_2");
        // The three purchase buttons step down 80 at a time, above the close button that menu()
        // puts at y -120.
        m._inappBtn1 = inappButton("inappBtn1", m.transform, 120);
        m._inappBtn2 = inappButton("inappBtn2", m.transform, 40);
        m._inappBtn3 = inappButton("inappBtn3", m.transform, -40);
        return m.gameObject;
    }

    static GameObject extraTimeMenu()
    {
        ExtraTimeController m = menu<ExtraTimeController>("ExtraTimeMenu", "continue");
        sprite<tk2dSprite>("clock", m.transform, 0, 120, 200, 200);
        // The pointer shares the clock's centre at 0, 120 and is 10 by 90.
        m._clockPointer = sprite<tk2dSprite>("clockPointer", m.transform, 0, 120, 10, 90).gameObject;
        m._continueLabel = label("continueLabel", m.transform, -100, -40, "");
        m._costLabel = label("costLabel", m.transform, 100, -40, "");
        return m.gameObject;
    }

    static tk2dClippedSprite clipped(string name, Transform parent, float x, float w)
    {
        // Clipped sprites are 30 high and sit on their parent's centre line.
        return sprite<tk2dClippedSprite>(name, parent, x, 0, w, 30);
    }

    static GameObject gameOverMenu()
    {
        // Home and restart fill the first row at y -120, and leaderboards and achievements fill
        // the second at -200.
        GameOverController m = menu<GameOverController>("GameOverMenu", "home", "restart", "leaderboards", "achievements");
        Transform t = m.transform;
        m._scoreLabel = label("scoreLabel", t, 0, 300, "");
        m._hiscoreLabel = label("hiscoreLabel", t, 0, 250, "");
        m._newBest = sprite<tk2dSprite>("newBest", t, 200, 300, 100, 50).gameObject;
        m._timeLabel = label("timeLabel", t, 0, 190, "");
        m._wavesLabel = label("wavesLabel", t, 0, 140, "");
        m._pointsLabel = label("pointsLabel", t, 0, 90, "");
        m._levelLabel = label("levelLabel", t, -230, 20, "");
        m._continueLabel = label("continueLabel", t, 0, -40, "");
        GameObject bar = obj("progressBar", t, 0, 20);
        ProgressBar p = add<ProgressBar>(bar);
        p._back = sliced("back", bar.transform, 0, 0, 400, 40);
        // The three fronts are centred at -190, 0 and 190, with widths 20, 360 and 20. Together
        // they span -200 to 200, the full width of the 400-wide back, provided each is drawn
        // around its position.
        p._frontLeft = clipped("frontLeft", bar.transform, -190, 20);
        p._frontCenter = clipped("frontCenter", bar.transform, 0, 360);
        p._frontRight = clipped("frontRight", bar.transform, 190, 20);
        p._frontLeftClipMaxW = p._frontCenterClipMaxW = p._frontRightClipMaxW = 1;
        m._progressBar = p;
        m._xpParticles = prefab("xpParticles");
        m._levelUpParticles = prefab("levelUpParticles");
        m._audioLevelUp = clip("level_up");
        m._audioPoints = clip("points");
        m._scorePerSecond = 10;
        m._scorePerWave = 100;
        m._scorePerPoint = 1;
        m._countPerSecond = 200;
        m._maxSecondsPerItem = 1.5f;
        m._waitTimeBetweenItems = 0.3f;
        m._progressBarSpeed = 0.5f;
        return m.gameObject;
    }
}
