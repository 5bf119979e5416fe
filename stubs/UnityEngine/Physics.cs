// Plain stand-in for the game engine's physics (UnityEngine): bodies under gravity and forces above a flat
// ground at y = 0, and boxes that send trigger and collision messages when they overlap. No response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

[System.Flags]
public enum RigidbodyConstraints
{
    None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
}

public class Rigidbody : Component
{
    Vector3 force;
    public float mass = 1;
    public Vector3 velocity;
    public bool useGravity = true;
    /// <summary>
    /// constraints and centerOfMass are never read and the body never turns here, unlike Unity.
    /// </summary>
    public RigidbodyConstraints constraints;
    public Vector3 centerOfMass;

    public void AddForce(Vector3 f) => force += f;

    internal void Integrate()
    {
        velocity += ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * Time.deltaTime;
        force = Vector3.zero;
        transform.position += velocity * Time.deltaTime;
        // The ground stops the bottom of the body's lowest solid box.
        float bottom = transform.position.y + gameObject.GetComponents<BoxCollider>().Where(c => !c.isTrigger)
            .Select(c => c.center.y - c.size.y / 2).DefaultIfEmpty(0).Min();
        if (bottom < 0)
        {
            transform.position += new Vector3(0, -bottom, 0);
            if (velocity.y < 0) velocity.y = 0;
        }
    }
}

public class Collider : Component
{
    public bool isTrigger;
    internal Rigidbody attachedRigidbody => GetComponent<Rigidbody>() ?? transform.parent?.GetComponent<Rigidbody>();
}

// An axis-aligned box around its transform's position, its center turned with the transform.
public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;

    internal bool Overlaps(BoxCollider other)
    {
        Vector3 d = transform.position + transform.rotation * center - other.transform.position - other.transform.rotation * other.center, reach = (size + other.size) / 2;
        // size is not multiplied by the transform's scale, unlike Unity, where the box grows with
        // the object's scale.
        return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
    }
}

public class Collision
{
    public GameObject gameObject;
    public Vector3 impulse;
}

public static class Physics
{
    static HashSet<(Collider, Collider)> touching = new();
    public static Vector3 gravity = new(0, -9.81f, 0);

    internal static void Simulate()
    {
        foreach (var body in Engine.Active<Rigidbody>()) body.Integrate();
        var boxes = Engine.Active<BoxCollider>().OrderBy(c => c.id).ToList();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
            {
                BoxCollider a = boxes[i], b = boxes[j];
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                if (a.gameObject == b.gameObject || ra != null && ra == rb || !a.Overlaps(b)) continue;
                bool first = !touching.Contains((a, b));
                now.Add((a, b));
                // Triggers fire here even when neither box has a Rigidbody, and no OnTriggerExit
                // is ever sent; Unity needs a Rigidbody on one side and sends exit when they part.
                if (a.isTrigger || b.isTrigger)
                {
                    if (first) Both(a, b, "OnTriggerEnter", b, a);
                    Both(a, b, "OnTriggerStay", b, a);
                }
                else if (first && (ra != null || rb != null))
                {
                    // The impulse of a hit that stops the two bodies against each other.
                    float reduced = ra == null ? rb.mass : rb == null ? ra.mass : ra.mass * rb.mass / (ra.mass + rb.mass);
                    Vector3 impulse = ((rb?.velocity ?? Vector3.zero) - (ra?.velocity ?? Vector3.zero)) * reduced;
                    Both(a, b, "OnCollisionEnter",
                        new Collision { gameObject = rb?.gameObject ?? b.gameObject, impulse = impulse },
                        new Collision { gameObject = ra?.gameObject ?? a.gameObject, impulse = -impulse });
                }
            }
        touching = now;
    }

    static void Both(Collider a, Collider b, string message, object toA, object toB)
    {
        foreach (var s in a.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(s, message, toA);
        foreach (var s in b.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(s, message, toB);
    }
}
