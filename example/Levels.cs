// The project's scenes, built in code as blank placeholders: "0" (splash), "enterName" (first run) and "1" (the meadow),
// with every object the scripts find by name or tag, the UI they write to, the sounds they play and the world objects.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class Levels
{
    /// <summary>
    /// Each level name maps to a builder run through Level, so every load of "0", "enterName" or
    /// "1" builds its objects anew and wires them against that level's own name table.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterLevel("0", () => Level(Splash));
        Engine.RegisterLevel("enterName", () => Level(EnterName));
        Engine.RegisterLevel("1", () => Level(Meadow));
    }

    // Every level: forget the last level's objects, build, then wire the inspector fields (Awake comes after).
    static void Level(Action build)
    {
        // Both tables are cleared before inLevel is set, so Go records only this level's objects;
        // levelByName keeps the first object of each name, so with repeated names such as "mesh"
        // the earliest one is what SceneFor finds.
        levelRoots.Clear(); levelByName.Clear();
        inLevel = true;
        // WireAll runs after the whole build so a field can reach any object of the level by name,
        // whatever the creation order; the finally turns inLevel off even if the build throws, so
        // later Go calls are not recorded as level objects.
        try { build(); WireAll(); }
        finally { inLevel = false; }
    }

    /// <summary>
    /// A UI object with a CanvasGroup; alpha 0 keeps its texts present but makes Host's show mark
    /// them "(hidden)".
    /// </summary>
    static GameObject Canvas(string name, GameObject parent = null, float alpha = 1f)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<CanvasGroup>().alpha = alpha;
        return go;
    }

    /// <summary>
    /// Every sound hangs under one "sounds" root, so only that root joins levelRoots, while each
    /// sound name still enters levelByName.
    /// </summary>
    static void Sounds(params string[] names)
    {
        GameObject parent = Go("sounds");
        foreach (string s in names) Go(s, parent).AddComponent<AudioSource>();
    }

    /// <summary>
    /// loadingText starts at alpha 0, so show lists it as hidden until a script raises the group's
    /// alpha.
    /// </summary>
    static void Splash()
    {
        Canvas("logo").AddComponent<Image>();
        Label("loadingText", null, "Loading...").gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        Add<SceneManager>(Go("SceneManager"));
    }

    static void EnterName()
    {
        // placeholderText and inputText are children of InputField; captionText and loadingText
        // are separate roots.
        GameObject field = Canvas("InputField");
        Label("placeholderText", field, "Enter your name...");
        Label("inputText", field);
        Label("captionText", null);
        Label("loadingText", null, "Loading...").gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        Sounds("botonSound", "emptySound");
        Add<SceneManager2>(Go("SceneManager2"));
    }

    // The sounds the scripts play by object name (GameObject.Find(name).GetComponent<AudioSource>()).
    static readonly string[] MeadowSounds =
    {
        "alarmaSound", "atoMisilSound", "atomicSound", "besoSound", "blackSound", "bombaSound", "boomeSound", "botonSound",
        "cargarSound", "eleSound", "emptySound", "explosionMisilSound", "fondoArcoSound", "fondoSound1", "fondoSound2",
        "fondoSound3", "foodSound", "foodTreeSound", "gelaAtrapaSound", "gelatinaSound", "goldenSound", "growSound", "hsSound",
        "huySound", "jumpSound", "landedSound", "masSound", "menosSound", "minaSound", "miniEscudoSound", "misilSound",
        "muerdeSound", "muerteSound", "ohohSound", "pajaritosSound", "pianoSound", "pickupBoomeSound", "poopSound",
        "powerUpSound", "resetSound", "sawSound", "speedUpSound", "superSound", "teleSound", "ufoSound", "vomitaSound",
        "yesSound", "yoloSaySound", "yoloSound", "initPasosSound", "muuuSound", "gallinaSound", "spikeSound",
    };

    // HUD texts by panel; the weapon counters also play a "powerUpIcon" Animation.
    static readonly string[] WeaponTexts =
        { "misilText", "bombText", "minaText", "superText", "boomeText", "sawText", "atomicText", "gelaText", "eleText" };
    static readonly string[] LeftTexts = { "kills", "levelText", "animalText", "goldenText", "IDText" };
    static readonly string[] MenuTexts =
    {
        "bestScore", "bestScoreLeader", "currentScore", "deaths", "wastedTime", "menuGoldenText", "rankListText",
        "nameListText", "killsListText", "placeholderText", "inputText", "rankText",
    };
    static readonly string[] UiIcons = { "killsIcon", "foodIcon", "vidaIcon", "goldenUiIcon", "NewBestHeader" };

    // Signs and landmarks an animal bumps into (tag, x, z): each says something when the player touches it.
    static readonly (string tag, float x, float z)[] Signs =
    {
        ("misileL", 110, 0), ("eleL", 104, 34), ("mineL", 89, 65), ("shieldL", 65, 89), ("jellyL", 34, 104),
        ("sawL", 0, 110), ("boomeL", -34, 104), ("atomicL", -65, 89), ("superL", -89, 65), ("arcade", -104, 34),
        ("biblioteca", -110, 0), ("rocola", -104, -34), ("rosetta", -89, -65), ("bolaPiedra", -65, -89),
        ("banksy", -34, -104), ("colliderSuperior", 34, -104),
    };

    static void Meadow()
    {
        // --- the game's own scripts on scene objects
        Add<networkLauncher>(Go("networkLauncher"));
        Add<mainGame>(Go("mainGame"));
        GameObject spawns = Go("spawnPoints");
        Add<spawnPoints>(spawns);
        // Eight spawn points, 45 degrees apart on a circle of radius 40 at height 3, each turned
        // toward (0, 3, 0); for example i = 2 gives a = π/2 and the point (0, 3, 40).
        for (int i = 0; i < 8; i++)
        {
            float a = i * Mathf.PI / 4f;
            GameObject p = Go("spawnPoint" + i, spawns, 40f * Mathf.Cos(a), 3f, 40f * Mathf.Sin(a));
            p.transform.LookAt(V(0, 3, 0));
        }

        // --- camera, lights, sky
        GameObject cam = Go("Main Camera", null, 0, 20, -60, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<Animation>();
        cam.transform.LookAt(Vector3.zero);
        Go("dayLight").AddComponent<Light>().intensity = 1f;
        Go("nightLight").AddComponent<Light>().intensity = 0f;
        Go("flare").AddComponent<LensFlare>();
        // sun, moon and sunGafas share one position, each with its own SpriteRenderer.
        foreach (string s in new[] { "sun", "moon", "sunGafas" }) Go(s, null, 0, 150, 300).AddComponent<SpriteRenderer>();
        Go("sombra");
        Sounds(MeadowSounds);

        // --- HUD and menus
        GameObject hudL = Canvas("WrapperL"), hudR = Canvas("WrapperR"), hudMid = Canvas("WrapperMid");
        GameObject hudW = Canvas("WrapperWeapons");
        foreach (string t in LeftTexts) Label(t, hudL, "x0");
        // The params list gives each weapon counter an Animation beside its Text, the
        // "powerUpIcon" animation the scripts play.
        foreach (string t in WeaponTexts) Label(t, hudW, "x0", typeof(Animation));
        foreach (string t in UiIcons) Ui(t, hudR, typeof(Image), typeof(Animation));
        Label("ballText", hudR, "x0").gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        foreach (string bar in new[] { "Food1", "Food2" })
            Ui(bar, hudMid, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 20);
        Ui("backLife", hudMid, typeof(Image));
        Ui("Life", hudMid, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(2205, 20);
        Canvas("MobileSingleStickControl");
        // MapCanvasController on MiniMap is what show reads through MapCanvasController.Instance
        // for the minimap line.
        Add<MapCanvasController>(Ui("MiniMap", null));
        // The caption group starts at alpha 0, so its captionText is listed as hidden until shown.
        GameObject cap = Canvas("caption", null, 0f);
        Add<caption>(cap);
        Label("captionText", cap);
        Label("killedCaptionText", Canvas("killedCaption", null, 0f));

        GameObject menuPanel = Ui("menu", null);
        Add<menu>(menuPanel);
        GameObject board = Ui("leaderBoardMenu", menuPanel);
        board.transform.localPosition = V(1000, 0, 0);
        foreach (string t in MenuTexts) Label(t, board);
        Add<leaderboardMenu>(board);
        GameObject inGame = Go("inGameLeaderboard");
        GameObject root = Ui("root", inGame);
        foreach (string t in new[] { "NamesText", "KillsText", "BestNameText", "BestKillsText" }) Label(t, root);
        Add<inGameLeaderboard>(inGame);

        // --- the ground, the Hall of Fame and the blue base
        Box(Go("ground", null, 0, -10, 0, "ground"), V(400, 20, 400));
        Box(Go("hallOfFame", null, 0, -10, -400, "ground"), V(40, 20, 40));
        Box(Go("menuStage", null, 0, -10, 800, "ground"), V(40, 20, 40));   // where the player waits in the menu
        Box(Go("mar", null, 0, 0.5f, 185, "mar"), V(400, 1, 20), true);
        Box(Go("blueBase", null, -100, 0.5f, -100, "base"), V(20, 1, 20));
        Go("esferasPiedra", null, -100, 2, -92);
        Box(Go("boomeBox", null, -100, 3, -100, "boomeBox"), V(4, 4, 4));
        // The boomerang power-up sits at the blue base's centre, the same spot as boomeBox, which
        // is why the loop below skips BOOME.
        World.PowerUp(null, "powerUpBOOME", POWERUP_TYPE.BOOME, V(-100, 2.5f, -100));
        // wormHoleHall (enter) sends to hallEntry at z -390, just in front of hallOfFame at z
        // -400; wormHoleBack, placed beyond it at z -412, returns to meadowReturn at (90, 3, 90).
        World.WormHole("wormHoleHall", V(100, 1, 100), Go("hallEntry", null, 0, 3, -390), true);
        World.WormHole("wormHoleBack", V(0, 1, -412), Go("meadowReturn", null, 90, 3, 90), false);

        // --- animals: the novia and the online NPC (the AI animals and the player come over the network)
        GameObject novia = Go("novia", null, 10, 1, 10, "novia");
        Box(novia, 2f);
        novia.AddComponent<PhotonView>();
        Go("mesh", novia).AddComponent<Animation>();
        Add<novia>(novia);
        // isActive is set after Animal returns, overriding whatever MapMarker starts with for this
        // one animal.
        Prefabs.Animal("npcOnline1", "player", typeof(onlineNPC), null, V(-30, 2, 30))
            .GetComponent<MapMarker>().isActive = true;   // shown on the minimap (only the local player's own is not)

        // --- one of each world object
        World.VacaTL(null, V(30, 2, -60));
        // gallinaDinamita: a solid 2-unit box with a Rigidbody under gravity.
        GameObject gallina = World.Synced("gallinaDinamita", "gallina", typeof(gallinaDinamita), V(-40, 1, -40), 2f, false, true);
        gallina.AddComponent<Animator>();
        GameObject aplastador = World.Synced("aplastador", "aplastador", typeof(aplastador), V(40, 20, -40), 4f, false, true);
        Go("cartel", aplastador, 0, 3, 0).AddComponent<SpriteRenderer>();
        // gravity false still adds a Rigidbody, only with gravity off; null (as for hole and
        // treeTower) adds none.
        World.Synced("nubeElectrica", null, typeof(nubeElectrica), V(0, 38, 0), 8f, true, false);
        // Size 0 makes Synced add no box; the beam box added next is 50 high centred 25 below, so
        // it spans world heights 25 down to -25 under the ufo at y 25.
        GameObject ufo = World.Synced("ufo", null, typeof(ufo), V(-70, 25, -20), 0f, true, false);
        Box(ufo, V(12, 50, 12), true, V(0, -25, 0));   // the beam
        Box(Go("abductionBox", ufo, 0, -2, 0), V(6, 4, 6), true);
        Go("alexis", ufo, 0, 1, 0);
        World.Synced("hole", null, typeof(hole), V(-60, 0.5f, 60), 6f, true, null);
        GameObject tower = World.Synced("treeTower", null, typeof(treeTower), V(70, 0, -70), 0f, true, null);
        // The 80 x 10 x 80 trigger centred 5 up covers 40 units to each side of the tower and
        // heights 0 to 10.
        Box(tower, V(80, 10, 80), true, V(0, 5, 0));   // its reach: a ball thrown level from 5 up comes down 30-40 away
        World.Synced("goldenBurgerPermanent", "golden", typeof(goldenBurgerPermanent), V(0, 10, 0), 1.5f, true, false);
        GameObject foodP = World.Synced("foodPermanent", "foodP", typeof(foodPermanent), V(20, 1, -20), 1f, false, true);
        foodP.AddComponent<SpriteRenderer>();
        Go("mesh", foodP).AddComponent<Animation>();
        World.Synced("vidaAzul", "vidaAzul", typeof(vidaAzul), V(-20, 2, -20), 1.5f, true, null);
        World.Synced("vidaPermanent", "vidaP", typeof(vidaPermanent), V(25, 1, 25), 1f, false, true);
        World.Synced("arco", "arco", typeof(arco), V(-50, 1, 50), 3f, true, null);
        // Seven balls evenly spread on a circle of radius 75; i = 0 sits at (75, 1, 0).
        for (int i = 0; i < 7; i++)
        {
            float a = i * 2f * Mathf.PI / 7f;
            GameObject b = Go("ball" + (i + 1), null, 75f * Mathf.Cos(a), 1, 75f * Mathf.Sin(a), "ball");
            Body(b);
            Box(b, 1f);
            Add<ball>(b);
        }
        // k grows only for placed types, so the skipped BOOME leaves no gap: power-ups sit π/4
        // apart on a circle of radius 55, the first at angle 0.3 (about (52.5, 1, 16.3)).
        int k = 0;
        foreach (POWERUP_TYPE type in Enum.GetValues(typeof(POWERUP_TYPE)))
        {
            if (type == POWERUP_TYPE.BOOME) continue; // the boomerang's is behind the boomeBox
            float a = k++ * Mathf.PI / 4f + 0.3f;
            World.PowerUp(null, "powerUp" + type, type, V(55f * Mathf.Cos(a), 1, 55f * Mathf.Sin(a)));
        }
        Box(Go("inodoro", null, 50, 1, 50, "inodoro"), 3f, true);
        Box(Go("piano", null, -50, 1, -60, "piano"), 3f, true);
        // Each sign object is named its tag plus "Sign", except colliderSuperior, which keeps the
        // bare tag as its name.
        foreach (var s in Signs) Box(Go(s.tag == "colliderSuperior" ? s.tag : s.tag + "Sign", null, s.x, 1, s.z, s.tag), 3f, true);
    }
}

// World objects shared by the meadow and the prefabs.
static class World
{
    // A PhotonSyncedBehaviour scene object: view, script, a box of `size` (0: none) and, if `gravity` is given, a body.
    public static GameObject Synced(string name, string tag, Type script, Vector3 pos, float size, bool trigger, bool? gravity)
    {
        // PhotonView, body and box go on before the script; a box comes only for size > 0 and a
        // body only when gravity has a value.
        GameObject go = Go(name, null, pos, tag);
        go.AddComponent<PhotonView>();
        if (gravity != null) Body(go, gravity.Value);
        if (size > 0) Box(go, size, trigger);
        Add(go, script);
        return go;
    }

    public static GameObject PowerUp(GameObject parent, string name, POWERUP_TYPE type, Vector3 pos)
    {
        // Every power-up carries the "powerUpMisil" tag whatever its type; the type itself lives
        // only on the powerUp script.
        GameObject go = Go(name, parent, pos, "powerUpMisil");
        go.AddComponent<PhotonView>();
        Box(go, 2f, true);
        // type is set after Add; WireAll fills only empty reference fields, so it does not touch
        // this value.
        Add<powerUp>(go).type = type;
        return go;
    }

    /// <summary>
    /// A trigger of size 4 whose wormHole script keeps the destination's transform and the enter
    /// flag; destination must not be null, as its transform is read at once.
    /// </summary>
    public static void WormHole(string name, Vector3 pos, GameObject destination, bool enter)
    {
        GameObject go = Go(name, null, pos);
        Box(go, 4f, true);
        var hole = Add<wormHole>(go);
        hole.destination = destination.transform;
        hole.enter = enter;
    }

    // The walking cow (scene object and network prefab): body, box, mesh with Animation and Animator.
    public static GameObject VacaTL(GameObject parent, Vector3 pos)
    {
        // Used both for the meadow's cow and for the vacaTL network prefab; when inLevel is false,
        // Go does not add the cow to levelRoots or levelByName.
        GameObject cow = Go("vacaTL", parent, pos, "vacaTL");
        cow.AddComponent<PhotonView>();
        Body(cow);
        Box(cow, 3f);
        // Animation and Animator sit on the "mesh" child, not on the cow root that holds the body,
        // box and script.
        GameObject mesh = Go("mesh", cow);
        mesh.AddComponent<Animation>();
        mesh.AddComponent<Animator>();
        Add<vacaTL>(cow);
        return cow;
    }
}
