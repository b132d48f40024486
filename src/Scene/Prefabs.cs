/*
 * Builds placeholder objects in code: a lazily made, inactive root for templates, and whole
 * character hierarchies with their materials and hidden item slots. Character drives the rest. It
 * makes every object through Make, nests bones with Chain, and fills the back, head-top and grip
 * slots through Items with names from Names. The shelf is the only shared state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The placeholder prefabs, kept under the inactive "Prefabs" root so they never run; Instantiate
/// gives active copies.
/// </summary>
public static class Prefabs
{
    public const int FaceCount = 27;
    /// <summary>
    /// Each read builds a new array, e.g. Weapon0 to Weapon9.
    /// </summary>
    public static string[] Weapons => Names("Weapon", 10);
    public static string[] Backs => Names("Back", 12);
    public static string[] Hats => Names("Hat", 12);

    static Transform shelf;

    public static Transform Shelf
    {
        get
        {
            if (shelf == null)
            {
                var go = new GameObject("Prefabs");
                go.SetActive(false);
                shelf = go.transform;
            }
            return shelf;
        }
    }

    public static Model CharacterModel(string name) => Character(name, Shelf);

    /// <summary>
    /// A character named name: the Model on the root, the body (child 0) with its meshes and item
    /// slots. Top15..Top29 wear body 2, Top30..Top44 body 1, the rest body 0, as SkinUI's previews.
    /// </summary>
    public static Model Character(string name, Transform parent)
    {
        int n = 0;
        // TrimStart drops leading T, o and p characters: "Top17" gives 17 and Body2, and "Top35"
        // gives 35 and Body1. A name that leaves no number fails TryParse, so n stays 0 and Body0
        // is used.
        int.TryParse(name.TrimStart('T', 'o', 'p'), out n);
        var root = Make(name, parent);
        root.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + "Paint");
        var model = root.AddComponent<Model>();
        var body = Make(n < 15 ? "Body0" : n < 30 ? "Body2" : "Body1", root.transform);
        body.AddComponent<Animator>();
        // The single trail anchor hangs on the root, not on the body.
        Inspector.Set(model, "trailAnchors", new List<Transform> { Make("TrailAnchor", root.transform).transform });

        Make("Shadow", body.transform);
        var meshes = Make("Meshes", body.transform).transform;
        Make("BodyMesh", meshes).AddComponent<MeshRenderer>().sharedMaterial = Mat("Skin" + name);
        var face = Make("FaceMesh", meshes);
        var faces = new Material[FaceCount];
        for (int i = 0; i < faces.Length; i++)
        {
            faces[i] = Mat($"Face{i:00}");
        }
        // Face00 is shown first, and ExampleSwapMaterials gets all 27 faces.
        face.AddComponent<MeshRenderer>().sharedMaterial = faces[0];
        face.AddComponent<ExampleSwapMaterials>().materials = faces;

        var armature = Make("Armature", body.transform).transform;
        Make("IK_L", armature);
        Make("IK_R", armature);
        var spine = Make("Spine", Make("Hips", armature).transform).transform;
        // Backs go on the spine's Back, hats on HeadTop, and weapons on the hand's Grip.
        Items(Make("Back", spine).transform, Backs);
        Items(Chain(spine, "Neck", "Head", "HeadTop"), Hats);
        Make("Arm_L", spine);
        var hand = Chain(spine, "Arm_R", "Forearm", "Wrist", "Hand");
        for (int i = 0; i < 4; i++)
        {
            Make("Finger" + i, hand);
        }
        Items(Make("Grip", hand).transform, Weapons);
        return model;
    }

    public static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false, the new object keeps its local zero under the parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// Every call makes a new material, so no two characters share one.
    /// </summary>
    public static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

    /// <summary>Nested objects, each the first child of the one before; returns the last.</summary>
    static Transform Chain(Transform parent, params string[] names)
    {
        foreach (var name in names)
        {
            parent = Make(name, parent).transform;
        }
        return parent;
    }

    static void Items(Transform slot, string[] names)
    {
        foreach (var name in names)
        {
            // Every item starts inactive, so a slot shows nothing until one is switched on.
            Make(name, slot).SetActive(false);
        }
    }

    static string[] Names(string kind, int count)
    {
        var names = new string[count];
        for (int i = 0; i < count; i++)
        {
            names[i] = kind + i;
        }
        return names;
    }
}
