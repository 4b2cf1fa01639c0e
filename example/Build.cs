// Small builders for the host's placeholder objects (no art here): blank GameObjects carrying the components, tags and
// inspector fields the game's scripts use, and the field wiring the Unity inspector would have saved in the scenes/prefabs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    // Assets by name (what prefab fields point at), blank sprites and materials by name.
    public static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
    /// <summary>
    /// Cached by name, so every field with the same name gets the same sprite.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Cached by name, so every field with the same name shares one material.
    /// </summary>
    static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

    // Scripts added in the current build, wired once the whole build exists (so fields can point anywhere in it).
    static readonly List<Component> toWire = new List<Component>();

    // Root objects of the current level (for `show`), and objects of the level by name (for Text fields).
    public static readonly List<GameObject> levelRoots = new List<GameObject>();
    public static readonly Dictionary<string, GameObject> levelByName = new Dictionary<string, GameObject>();
    public static bool inLevel;

    public static void Clear()
    {
        // Also leaves level mode, so later objects are not recorded as level objects until a level
        // build sets inLevel again.
        assets.Clear(); sprites.Clear(); materials.Clear(); toWire.Clear();
        levelRoots.Clear(); levelByName.Clear(); inLevel = false;
    }

    public static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

    // A blank object, under `parent` at local position `pos` if given.
    public static GameObject Go(string name, GameObject parent = null, Vector3? pos = null, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        // Set after parenting, so `pos` is relative to the parent; a null `pos` gives the parent's
        // origin.
        go.transform.localPosition = pos ?? Vector3.zero;
        if (inLevel)
        {
            // Only parentless objects count as roots; children are reached through them.
            if (parent == null) levelRoots.Add(go);
            // The first object built with a name keeps it, so later duplicates (each "mesh", a
            // second "loadingText") are never found by name.
            if (!levelByName.ContainsKey(name)) levelByName[name] = go;
        }
        return go;
    }

    public static GameObject Go(string name, GameObject parent, float x, float y, float z, string tag = null)
    {
        return Go(name, parent, V(x, y, z), tag);
    }

    // A component; scripts (MonoBehaviours) get their public fields wired at the end of the build.
    public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

    public static Component Add(GameObject go, Type type)
    {
        Component c = go.AddComponent(type);
        // Only scripts are wired; colliders, lights and the like keep what their builder set.
        if (c is MonoBehaviour) toWire.Add(c);
        return c;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3? center = null)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        box.center = center ?? Vector3.zero;
        return box;
    }

    public static BoxCollider Box(GameObject go, float size, bool trigger = false) { return Box(go, V(size, size, size), trigger); }

    public static Rigidbody Body(GameObject go, bool gravity = true)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.useGravity = gravity;
        return rb;
    }

    // A UI object: RectTransform plus the given UI components.
    public static GameObject Ui(string name, GameObject parent, params Type[] comps)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<RectTransform>();
        foreach (Type t in comps) Add(go, t);
        return go;
    }

    public static Text Label(string name, GameObject parent = null, string text = "", params Type[] comps)
    {
        GameObject go = Ui(name, parent, comps);
        var label = go.AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Sprite SpriteNamed(string name)
    {
        // The new sprite is both stored and returned, so a second call with this name gives the
        // same object.
        if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
        return s;
    }

    public static Material MaterialNamed(string name)
    {
        if (!materials.TryGetValue(name, out Material m))
            materials[name] = m = new Material(Shader.Find("Standard")) { name = name };
        return m;
    }

    // The descendant of `root` (or root itself) with that name, depth first.
    public static GameObject Child(GameObject root, string name)
    {
        // The root is checked before its children, and the first match in depth-first order wins
        // over any deeper or later duplicate.
        if (root.name == name) return root;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject found = Child(root.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    // Prefab fields whose asset is not simply the field name without "prefab" (prefabSpikeBall -> spikeBall).
    static readonly Dictionary<string, string> prefabFor = new Dictionary<string, string>
    {
        ["prefabSangreRoja"] = "explosionSangreRoja", ["prefabFantasma"] = "fantasmaParticles",
        ["prefabMensaje"] = "dialog", ["prefabKillMas"] = "killMasParticle", ["prefabPuff"] = "explosionPuff",
        ["prefabCorazonMas"] = "masCorazonParticle", ["prefabCorazonMenos"] = "menosCorazonParticle",
        ["prefabFoodMas"] = "masFoodParticle", ["prefabGelaSplash"] = "explosionGelaSplash",
        ["prefabExplosionMisil"] = "explosionMisilParticles", ["prefabExplosion"] = "explosionMisilParticles",
        ["prefabExplosionGelatina"] = "explosionGelatina", ["prefabExplosionAtomica"] = "atomicExplosion",
        ["prefabBlackParticles"] = "blackHoleParticles", ["prefabCawTL"] = "vacaTL", ["prefabPowerUpBoome"] = "powerUpBoome",
        ["prefabSuper"] = "misilSuper", ["prefabGela"] = "gelatina", ["prefabEle"] = "electricField",
        ["prefabBoome"] = "boomerang", ["prefabGrass"] = "grassSolo", ["prefabPlayer"] = "playerAnimado",
    };

    static GameObject AssetFor(string field)
    {
        if (!prefabFor.TryGetValue(field, out string name))
        {
            // A bare "prefab" (length 6) or a field not starting with it names no asset.
            if (!field.StartsWith("prefab") || field.Length <= 6) return null;
            // "prefabSpikeBall": the character at index 6 ('S') is lowered and joined to the rest,
            // giving "spikeBall".
            name = char.ToLowerInvariant(field[6]) + field.Substring(7);
        }
        return assets.TryGetValue(name, out GameObject go) ? go : null;
    }

    static GameObject SceneFor(string field)
    {
        if (levelByName.TryGetValue(field, out GameObject go)) return go;
        // A field "killsText" falls back to a level object named "kills" (the last 4 characters
        // dropped).
        if (field.EndsWith("Text") && levelByName.TryGetValue(field.Substring(0, field.Length - 4), out go)) return go;
        return null;
    }

    // What the inspector would have saved: every empty public reference field of each script added in this build
    // gets its child of that name, its prefab, its scene object, or a blank sprite/material/mesh of that name.
    public static void WireAll()
    {
        foreach (Component c in toWire)
        {
            // Destroyed scripts are skipped, and so is any script from outside the assembly of
            // mainPlayer.
            if (c == null || c.GetType().Assembly != typeof(mainPlayer).Assembly) continue; // the game's scripts only
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = f.GetValue(c);
                // A field that is already set is kept; a destroyed Unity object counts as empty,
                // because the overloaded == makes it equal null.
                if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
                GameObject child = Child(c.gameObject, f.Name);
                GameObject scene = inLevel ? SceneFor(f.Name) : null;
                Type t = f.FieldType;
                object wired = null;
                // The order is a child of the script's own object, then a prefab asset, then a
                // level object.
                if (t == typeof(GameObject)) wired = child ?? AssetFor(f.Name) ?? scene;
                else if (t == typeof(Transform)) wired = (child ?? AssetFor(f.Name) ?? scene)?.transform;
                else if (t == typeof(Text)) wired = (child ?? scene)?.GetComponent<Text>();
                else if (t == typeof(BoxCollider)) wired = child?.GetComponent<BoxCollider>();
                else if (t == typeof(Sprite)) wired = SpriteNamed(f.Name);
                else if (t == typeof(Material)) wired = MaterialNamed(f.Name);
                else if (t == typeof(Mesh)) wired = new Mesh { name = f.Name };
                else if (t == typeof(Sprite[]))
                {
                    // Fills 42 slots named after the field plus 1 to 42 ("walk" gives "walk1" to
                    // "walk42").
                    var list = new Sprite[42];
                    for (int i = 0; i < list.Length; i++) list[i] = SpriteNamed(f.Name + (i + 1));
                    wired = list;
                }
                // When nothing matches, the field is left as it was.
                if (wired != null) f.SetValue(c, wired);
            }
        }
        // Cleared so that the next build wires only the scripts it adds itself.
        toWire.Clear();
    }
}

// Host stand-in for what the art did on its own (a particle system ending, a speech bubble fading): gone after `seconds`.
public class Lifetime : MonoBehaviour
{
    public float seconds = 2f;
    private float age;

    private void Update()
    {
        age += Time.deltaTime;
        // Destroy only queues the object, so Update may still run until the end of the frame.
        if (age >= seconds) Destroy(gameObject);
    }
}
