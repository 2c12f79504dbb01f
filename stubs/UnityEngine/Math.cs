// Stand-in for the Unity engine: vectors, rotations, colours and Mathf, as Unity defines them.
using System;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => default;
}

/// <summary>
/// Equality here is the record's exact field-by-field comparison, while Unity's Vector3 == counts
/// vectors within a tiny distance as equal.
/// </summary>
public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public float sqrMagnitude => x * x + y * y + z * z;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Quaternion(float x, float y, float z, float w)
{
    internal Quaternion normalized
    {
        get
        {
            float n = MathF.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion(x / n, y / n, z / n, w / n);
        }
    }

    internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

    // Unity turns z degrees around the z axis, then x around x, then y around y.
    public static Quaternion Euler(float x, float y, float z)
    {
        x *= Mathf.Deg2Rad / 2f;
        y *= Mathf.Deg2Rad / 2f;
        z *= Mathf.Deg2Rad / 2f;
        return new Quaternion(0f, MathF.Sin(y), 0f, MathF.Cos(y)) * new Quaternion(MathF.Sin(x), 0f, 0f, MathF.Cos(x))
            * new Quaternion(0f, 0f, MathF.Sin(z), MathF.Cos(z));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * q.inverse;
        return new Vector3(r.x, r.y, r.z);
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        a = a.normalized;
        b = b.normalized;
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        float angle = MathF.Acos(MathF.Min(MathF.Abs(dot), 1f));
        t = Mathf.Clamp(t, 0f, 1f);
        // I go the short way round; near one angle the weights tend to 1 - t and t.
        float wa = angle < 1e-4f ? 1f - t : MathF.Sin((1f - t) * angle) / MathF.Sin(angle);
        float wb = (angle < 1e-4f ? t : MathF.Sin(t * angle) / MathF.Sin(angle)) * MathF.Sign(dot + 1e-9f);
        return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
    }
}

/// <summary>
/// Color == here compares the four floats exactly, unlike Unity, which treats colours differing by
/// a tiny amount as equal.
/// </summary>
public record struct Color(float r, float g, float b, float a)
{
    public static Color green => new Color(0f, 1f, 0f, 1f);
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180f;
    public const float Rad2Deg = 180f / MathF.PI;

    public static float Atan(float f) => MathF.Atan(f);

    public static float Tan(float f) => MathF.Tan(f);

    public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(max, value));
}
