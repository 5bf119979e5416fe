// Plain stand-in for the game engine's Transform (UnityEngine): position and rotation in a parent
// hierarchy. Scale is kept but does not carry to children.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get; private set; }
    public Transform root => parent == null ? this : parent.root;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;

    // The world position and rotation stay, as in the engine.
    public void SetParent(Transform newParent)
    {
        Vector3 pos = position;
        Quaternion rot = rotation;
        if (parent != null) parent.children.Remove(this); else Engine.roots.Remove(gameObject);
        parent = newParent;
        if (parent != null) parent.children.Add(this); else Engine.roots.Add(gameObject);
        position = pos;
        rotation = rot;
    }

    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Only direct children by exact name; Unity's Transform.Find also follows paths such as a/b.
    /// </summary>
    public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

    public void LookAt(Vector3 worldPosition)
    {
        Vector3 d = worldPosition - position;
        if (d.magnitude == 0) return;
        rotation = Quaternion.Euler(Mathf.Asin(-d.y / d.magnitude) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
    }

    public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
}
