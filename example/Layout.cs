// Helpers with which the start lays out scenes in code, as Unity would load them from scene files.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class Layout
{
    public static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var made = new GameObject(name);
        if (parent != null) made.transform.SetParent(parent);
        made.transform.position = position;
        return made;
    }

    // An object of no scene, for the scripts' prefab fields; Make with it as parent moves a child there.
    public static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject prefab = GameObject.CreatePrefab(name);
        prefab.tag = tag;
        return prefab;
    }

    public static void Collider(GameObject on, float radius, Vector3 center = default, bool trigger = false)
    {
        var collider = on.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.center = center;
        collider.isTrigger = trigger;
    }

    public static void Renderer(GameObject on, float r, float g, float b) => on.AddComponent<MeshRenderer>().material.color = new Color(r, g, b);

    // A field that the scene sets though the script keeps it private ([SerializeField]).
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    public static Button Button(string name, Transform parent, Action onClick = null, string tag = "Untagged")
    {
        GameObject made = Make(name, parent);
        made.tag = tag;
        var button = made.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static TextMeshProUGUI Label(string name, Transform parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();
}
