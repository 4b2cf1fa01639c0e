// The project's prefabs and Resources, built in code as blank placeholders (the art is not here): each carries the
// components, tags, children and inspector fields its scripts use. Registered inside Engine.RegisterAssets (not live).
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class Prefabs
{
    // The 63 animal rigs, in the order the animals grow (countGrow 0 is the ball, `bola`).
    public static readonly string[] Rigs =
    {
        "bola", "gusano", "hormiga", "fly", "ladyBug", "snail", "abeja", "gecko", "camaleon", "rana", "goldfish", "cardinal",
        "scorpion", "tarantula", "murcielago", "crab", "trucha", "bunny", "gallina", "tortuga", "armadillo", "cat", "gallo",
        "pato", "iguana", "pinguino", "cerdo", "oveja", "goat", "dog", "snake", "aguila", "lobo", "canguro", "human", "condor",
        "pulpo", "cocodrilo", "delfin", "venado", "vaca", "gallimimus", "avestruz", "gorilla", "oso", "caballo", "tiger",
        "parasaurio", "raptor", "manati", "giraffe", "pteranodonte", "tiburon", "orca", "elephant", "triceratops", "stegosaur",
        "trex", "ballena", "brachiosauro", "dragon1", "dragon2", "alien",
    };

    // Weapons and other network prefabs: name, script, tag, collider is a trigger, gravity, collider size.
    static readonly (string name, Type script, string tag, bool trigger, bool gravity, float size)[] Shots =
    {
        ("misil", typeof(misil), "misil", true, true, 1f),
        ("misilMain", typeof(misilMain), "misil", true, true, 1f),
        ("misilSuper", typeof(misilSuper), "super", false, true, 3f),
        ("misilSuperMain", typeof(misilSuperMain), "super", false, true, 3f),
        ("mina", typeof(mina), "mina", false, true, 1f),
        ("minaMain", typeof(minaMain), "mina", false, true, 1f),
        ("minaExplosion", typeof(minaExplosion), null, true, false, 8f),
        ("minaExplosionMain", typeof(minaExplosionMain), null, true, false, 8f),
        ("atomic", typeof(atomic), "atomic", true, true, 1.5f),
        ("atomicMain", typeof(atomicMain), "atomic", true, true, 1.5f),
        ("atomicExplosion", typeof(atomicExplosion), "atomicE", true, false, 20f),
        ("atomicExplosionMain", typeof(atomicExplosionMain), "atomicE", true, false, 20f),
        ("gelatina", typeof(gelatina), "gelatina", false, true, 3f),       // becomes a trigger 0.5 s after it is fired
        ("gelatinaMain", typeof(gelatinaMain), "gelatinaMain", false, true, 3f),
        ("electricField", typeof(electricField), "ele", true, false, 6f),
        ("electricFieldMain", typeof(electricFieldMain), "ele", true, false, 6f),
        ("boomerang", typeof(boomerang), "boome", true, false, 1.5f),
        ("boomerangMain", typeof(boomerangMain), "boome", true, false, 1.5f),
        ("saw", typeof(saw), "saw", true, false, 1.5f),
        ("sawMain", typeof(sawMain), "saw", true, false, 1.5f),
        ("superVomito", typeof(superVomito), "vomito", true, false, 4f),
        ("superVomitoMain", typeof(superVomitoMain), "vomito", true, false, 4f),
        ("fuego", typeof(fuego), null, true, false, 2f),
        ("spikeBall", typeof(spikeBall), "spikeBall", true, true, 1f),
        ("poop", null, "poop", false, true, 1f),
        ("vida", typeof(vida), "vida", false, true, 1f),
        ("food", typeof(food), "food1", false, true, 1f),
        ("vidaSpawner", null, null, true, false, 1f),
    };

    // Particle effects: name, script (null: a plain effect that ends after 2 s), and whether it is a Resource.
    static readonly (string name, Type script, bool resource)[] Particles =
    {
        ("arcoParticles", null, true), ("blackHoleParticles", typeof(Lifetime), true),
        ("explosionGelaSplash", typeof(Lifetime), true), ("explosionGelatina", typeof(Lifetime), true),
        ("explosionMisilParticles", typeof(Lifetime), true), ("explosionPuff", typeof(Lifetime), true),
        ("explosionSangreRoja", typeof(Lifetime), true), ("fantasmaParticles", typeof(Lifetime), true),
        ("killMasParticle", typeof(killMas), true), ("masCorazonParticle", typeof(vidaMas), true),
        ("masFoodParticle", typeof(vidaMas), true), ("menosCorazonParticle", typeof(vidaMenos), true),
        ("guts", typeof(Lifetime), false), ("estrellitas", typeof(Lifetime), false),
    };

    // Inspector-only prefabs (not in Resources) with nothing to them but a name.
    static readonly string[] Blanks = { "grassSolo", "mariposa", "purck", "puerco", "bombita", "foodSpawner" };

    public static void Register()
    {
        Engine.RegisterAssets(() =>
        {
            foreach (string m in new[] { "1", "2", "mina", "misil" })
                Engine.RegisterResource("Materials/" + m, MaterialNamed(m));

            foreach (string rig in Rigs) Resource("Prefabs/" + rig, Rig(rig));
            foreach (var p in Particles)
            {
                GameObject go = Asset(p.name);
                go.AddComponent<ParticleSystem>();
                if (p.script != null) Add(go, p.script);
                if (p.script == typeof(Lifetime)) go.GetComponent<Lifetime>().seconds = p.name == "estrellitas" ? 4f : 2f;
                if (p.name == "explosionGelaSplash") go.AddComponent<PhotonView>(); // also sent with PhotonNetwork.Instantiate
                if (p.resource) Engine.RegisterResource(p.name, go);
            }
            foreach (string b in Blanks) Asset(b);

            foreach (var s in Shots) Resource(s.name, Shot(s.name, s.script, s.tag, s.trigger, s.gravity, s.size));
            Resource("mainPlayer", Animal("mainPlayer", "mainPlayer", typeof(mainPlayer)));
            Resource("playerAnimado", Animal("playerAnimado", "player", typeof(player)));
            Resource("vacaTL", World.VacaTL(null, Vector3.zero));

            // Speech bubble (SpriteRenderer, sprite set by the speaker), blood splat on the ground, the boomerang power-up.
            GameObject dialog = Asset("dialog");
            dialog.AddComponent<SpriteRenderer>();
            Add<Lifetime>(dialog).seconds = 3f;
            GameObject splat = Asset("bloodSplat", "bloodSplat");
            Box(splat, V(3, 0.2f, 3), true);
            Add<Lifetime>(splat).seconds = 10f;
            GameObject boome = World.PowerUp(null, "powerUpBoome", POWERUP_TYPE.BOOME, Vector3.zero);
            assets["powerUpBoome"] = boome;

            WireAll();
        });
    }

    static GameObject Asset(string name, string tag = null)
    {
        GameObject go = Go(name, null, null, tag);
        assets[name] = go;
        return go;
    }

    static void Resource(string path, GameObject go)
    {
        assets[go.name] = go;
        Engine.RegisterResource(path, go);
    }

    // An animal rig: Animator, and the mesh's renderer (the ball has a MeshRenderer, the animals are skinned).
    static GameObject Rig(string name)
    {
        GameObject rig = Go(name);
        rig.AddComponent<Animator>();
        Renderer r = name == "bola" ? rig.AddComponent<MeshRenderer>() : (Renderer)rig.AddComponent<SkinnedMeshRenderer>();
        r.materials = new[] { MaterialNamed(name), MaterialNamed("1"), MaterialNamed("2") };
        return rig;
    }

    // An animal (the local player, the AI animals, the online NPC): body, collider, view, minimap marker, and the
    // children the scripts use: mesh (Animation), rigAnimations (the rig goes in), the bomba shield, the weapon icons, the name.
    public static GameObject Animal(string name, string tag, Type script, GameObject parent = null, Vector3? pos = null)
    {
        GameObject a = Go(name, parent, pos, tag);
        Body(a);
        Box(a, 2f);
        a.AddComponent<PhotonView>();
        Go("mesh", a, 0, -1.1f, 0).AddComponent<Animation>();
        Go("rigAnimations", a, 0, -1.1f, 0);
        GameObject bomba = Go("bomba", a, null, "bomba");
        Box(bomba, 2f, true);
        bomba.AddComponent<Animation>();
        foreach (string icon in new[] { "pMis", "pMin", "pSup", "pEle", "pGel", "pSaw", "pAto", "pBoo" })
            Go(icon, a, 0, 3, 0).AddComponent<SpriteRenderer>();
        if (script == typeof(mainPlayer)) Label("nameText", a).transform.localPosition = V(0, 4, 0);
        Add<MapMarker>(a);
        Add(a, script);
        return a;
    }

    // A weapon or pickup sent over the network: view, body, collider, tag, script; and the bits its script plays with.
    static GameObject Shot(string name, Type script, string tag, bool trigger, bool gravity, float size)
    {
        GameObject go = Go(name, null, null, tag);
        go.AddComponent<PhotonView>();
        if (name != "vidaSpawner") Body(go, gravity);
        if (name.StartsWith("superVomito")) Box(go, V(size, size, 20), true, V(0, 0, 10));
        else Box(go, size, trigger);
        if (name.StartsWith("gelatina") || name.StartsWith("minaExplosion") || name == "vida")
            Go("mesh", go).AddComponent<Animation>();   // gelatina must start with exactly this one child
        if (name.StartsWith("atomicExplosion")) go.AddComponent<Animation>();
        if (name == "food") go.AddComponent<SpriteRenderer>();
        if (script != null) Add(go, script);
        return go;
    }
}
