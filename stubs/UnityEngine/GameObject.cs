// Stand-in for the Unity engine: an object of the scene, holding its components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public string tag { get; set; } = "Untagged";

    public int layer { get; set; }

    public bool activeSelf { get; private set; } = true;

    public Transform transform { get; }

    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Active objects only, as in Unity.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(gameObject => gameObject.name == name && gameObject.activeInHierarchy);

    /// <summary>
    /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
    /// scripts; this stub calls none.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}
