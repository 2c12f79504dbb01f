// Stand-in for the Unity engine: plain physics, where every collider is a sphere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class CapsuleCollider : Collider { }

public enum ForceMode
{
    Impulse,
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag;
    public bool isKinematic;
    public bool freezeRotation;

    /// <summary>
    /// The mode is ignored and the force goes straight into velocity, as a Unity impulse does on a
    /// body of mass 1.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit
{
    public Collider collider;
    public Transform transform => collider.transform;
}

public class Camera : Behaviour
{
    /// <summary>
    /// The screen point is ignored: the ray always runs from the camera along its forward, the
    /// direction Unity gives only for the screen centre.
    /// </summary>
    public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
}

public static class Physics
{
    internal static HashSet<(Collider trigger, Collider other)> _inside = new HashSet<(Collider, Collider)>();

    // I give the nearest solid collider that the ray enters within the distance.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        foreach (Collider collider in GameObject.Live<Collider>().Where(c => !c.isTrigger))
        {
            Vector3 offset = ray.origin - collider.transform.position;
            float b = Dot(offset, ray.direction);
            float c = offset.sqrMagnitude - collider.radius * collider.radius;
            float distance = -b - MathF.Sqrt(b * b - c);
            if (c > 0f && distance >= 0f && distance <= maxDistance)
            {
                maxDistance = distance;
                hitInfo.collider = collider;
            }
        }
        return hitInfo.collider != null;
    }

    // I move the bodies, then tell each trigger which colliders come in, stay in and leave.
    internal static void Simulate(float deltaTime)
    {
        foreach (Rigidbody body in GameObject.Live<Rigidbody>().Where(b => !b.isKinematic))
        {
            body.transform.position += body.velocity * deltaTime;
            body.velocity *= MathF.Max(0f, 1f - body.drag * deltaTime);
        }
        Collider[] colliders = GameObject.Live<Collider>();
        HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>(
            from trigger in colliders.Where(c => c.isTrigger)
            from other in colliders
            where other != trigger && HasBody(other.transform)
                && (trigger.transform.position - other.transform.position).sqrMagnitude < MathF.Pow(trigger.radius + other.radius, 2f)
            select (trigger, other));
        foreach ((Collider trigger, Collider other) in inside)
        {
            if (!_inside.Contains((trigger, other))) { PlayerLoop.Send(trigger.gameObject, "OnTriggerEnter", other); }
            PlayerLoop.Send(trigger.gameObject, "OnTriggerStay", other);
        }
        foreach ((Collider trigger, Collider other) in _inside.Except(inside))
        {
            PlayerLoop.Send(trigger.gameObject, "OnTriggerExit", other);
        }
        _inside = inside;
    }

    private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    // Only a collider with a Rigidbody on its object or a parent sets triggers off.
    private static bool HasBody(Transform transform) =>
        transform != null && (transform.GetComponent<Rigidbody>() != null || HasBody(transform.parent));
}
