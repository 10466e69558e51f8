// A plain stand-in for the Unity engine: what src/ calls, circle physics, and Engine, the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 up => new(0, 1);
    public static Vector2 left => new(-1, 0);
    public float magnitude => ((Vector3)this).magnitude;
    public static Vector2 operator -(Vector2 a, Vector2 b) => (Vector3)a - (Vector3)b;
    public static Vector2 operator *(Vector2 a, float d) => (Vector3)a * d;
    public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : (Vector3)v;
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new();
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Quaternion(Vector3 right, Vector3 up, Vector3 forward)
{
    /// <summary>
    /// Here up defaults to the zero vector, so the cross product is zero and the fallback uses
    /// world up, matching Unity, whose default is Vector3.up; unlike Unity, the rotation is held as
    /// three axes, not a quaternion.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 up = default)
    {
        Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized;
        if (r == Vector3.zero) r = Vector3.Cross(new Vector3(0, 1, 0), f).normalized;
        return new(r, Vector3.Cross(f, r), f);
    }
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color cyan => new(0, 1, 1, 1);
    public static Color red => new(1, 0, 0, 1);
    public static Color green => new(0, 1, 0, 1);
    public static Color yellow => new(1, 0.92f, 0.016f, 1);
}

public enum Space { World, Self }
public enum CursorLockMode { None, Confined }

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random
{
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Time
{
    public static float time, deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static HashSet<string> pressed = new();
    public static Vector3 mousePosition;
    /// <summary>
    /// An axis never set reads 0 here, while Unity throws an ArgumentException for an axis not
    /// defined in its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
}

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public class Object
{
    public static implicit operator bool(Object o) => o != null && !(o is Component c ? c.gameObject : (GameObject)o).destroyed;

    /// <summary>
    /// Only a GameObject can be destroyed here, as a component fails the cast, while Unity's
    /// Destroy removes just that component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => ((GameObject)obj).doom = Time.time + t;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var prefab = (GameObject)original;
        var clone = new GameObject(prefab.name + "(Clone)");
        foreach (var component in prefab.components) clone.Add((Component)component.MemberwiseClone());
        clone.transform = new Transform { gameObject = clone, position = position, rotation = rotation, parent = parent };
        return clone;
    }
}

public class GameObject : Object
{
    public string name, tag;
    public Transform transform = new();
    internal List<Component> components = new();
    internal bool destroyed;
    internal float doom = float.MaxValue;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform.gameObject = this;
        foreach (var type in components) Add((Component)Activator.CreateInstance(type));
        Engine.objects.Add(this);
    }

    internal void Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    /// <summary>
    /// Setting parent here does not make the child follow, as Frame never moves children; in Unity
    /// a child moves with its parent.
    /// </summary>
    public Transform parent;

    /// <summary>
    /// relativeTo is ignored and the move is always along the object's own axes, which Unity does
    /// only for Space.Self.
    /// </summary>
    public void Translate(Vector3 v, Space relativeTo) => position += rotation.right * v.x + rotation.up * v.y + rotation.forward * v.z;
}

// Orthographic, 5 units from centre to top, on a 1920 x 1080 screen.
public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 960) / 108, (p.y - 540) / 108, p.z);
}

public class CircleCollider2D : Component
{
    public float radius = 0.5f;
}

// Mass 1; a force acts over a 0.02 s step.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity, drag;
    public void AddForce(Vector2 force) => velocity = force * 0.02f + (Vector3)velocity;
    /// <summary>
    /// The change takes effect at once and ignores the moment of inertia, which Unity divides by.
    /// </summary>
    public void AddTorque(float torque) => angularVelocity += torque * 0.02f;
    public bool IsTouchingLayers() => Engine.contacts.Any(pair => pair.Item1 == gameObject);
}

public record struct ContactPoint2D(Vector2 point);

public class Collision2D
{
    public GameObject gameObject;
    public ContactPoint2D[] contacts;
    public Transform transform => gameObject.transform;
}

public record struct EmissionModule(ParticleSystem system)
{
    public float rate { set => system.emissionRate = value; }
}

public class ParticleSystem : Component
{
    public float emissionRate, startSpeed;
    public Color startColor;
    public EmissionModule emission => new(this);
}

public static class Engine
{
    public static List<GameObject> objects = new();
    internal static HashSet<(GameObject, GameObject)> contacts = new();

    public static void Frame()
    {
        Time.time += Time.deltaTime = 1 / 60f;
        // Physics runs once per frame with a 1/60 s step, not on Unity's separate fixed 0.02 s
        // step, and angularVelocity never turns the transform.
        Physics();
        foreach (var message in new[] { "Update", "LateUpdate" })
            foreach (var script in objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()))
                Call(script, message);
        objects.RemoveAll(g => g.destroyed = g.doom <= Time.time);
        Input.pressed.Clear();
        if (SceneManager.loading == null) return;
        objects.RemoveAll(g => g.destroyed = true);
        SceneManager.scenes[SceneManager.active = SceneManager.loading]();
        SceneManager.loading = null;
    }

    static void Call(MonoBehaviour script, string message, params object[] args)
    {
        if (!script) return;
        if (!script.started)
        {
            script.started = true;
            Call(script, "Start");
        }
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
    }

    // Gravity and drag move bodies; touching circles are parted and lose their closing speed.
    static void Physics()
    {
        foreach (var body in objects.SelectMany(g => g.components.OfType<Rigidbody2D>()))
        {
            body.velocity = (body.velocity - new Vector2(0, 9.81f * Time.deltaTime)) * (1 / (1 + body.drag * Time.deltaTime));
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
        }
        var colliders = objects.SelectMany(g => g.components.OfType<CircleCollider2D>()).ToList();
        var touching = new HashSet<(GameObject, GameObject)>();
        foreach (var a in colliders)
            foreach (var b in colliders.Skip(colliders.IndexOf(a) + 1))
            {
                Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                Vector2 d = b.transform.position - a.transform.position;
                float gap = d.magnitude - a.radius - b.radius, shareA = bodyA == null ? 0 : bodyB == null ? 1 : 0.5f;
                if (gap > 0.01f) continue;
                Vector3 n = d * (1 / d.magnitude), closing = (bodyB?.velocity ?? default) - (bodyA?.velocity ?? default);
                float speed = Math.Min(0, closing.x * n.x + closing.y * n.y);
                foreach (var (body, share) in new[] { (bodyA, shareA), (bodyB, shareA - 1) })
                    if (body)
                    {
                        body.transform.position += n * share * Math.Min(gap, 0);
                        body.velocity = n * share * speed + body.velocity;
                    }
                foreach (var pair in new[] { (a.gameObject, b.gameObject), (b.gameObject, a.gameObject) })
                {
                    touching.Add(pair);
                    Touch(contacts.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D", a.transform.position + n * a.radius, pair);
                }
            }
        foreach (var pair in contacts.Except(touching)) Touch("OnCollisionExit2D", default, pair);
        contacts = touching;
    }

    static void Touch(string message, Vector2 point, (GameObject, GameObject) pair)
    {
        foreach (var script in pair.Item1.components.OfType<MonoBehaviour>())
            Call(script, message, new Collision2D { gameObject = pair.Item2, contacts = new[] { new ContactPoint2D(point) } });
    }
}
