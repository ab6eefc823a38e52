// Stand-in for Unity's 2D physics (Collider2D, BoxCollider2D, Rigidbody2D, Bounds): velocity/gravity/drag motion, trigger overlaps of rectangles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    public class Collider2D : Behaviour
    {
        public Collider2D() => Physics2DRunner.Ensure();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The box is centred on the transform with no offset or rotation, while Unity's
                // bounds cover the collider's offset and rotated box.
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;

        public Rigidbody2D()
        {
            Physics2DRunner.Ensure();
            Physics2DRunner.bodies.Add(this);
        }
    }

    internal sealed class Physics2DRunner : MonoBehaviour
    {
        private const float Gravity = -9.81f;
        private static Physics2DRunner instance;
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly Dictionary<Type, MethodInfo> handlers = new Dictionary<Type, MethodInfo>();
        private HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Ensure()
        {
            if (Alive(instance)) return;
            var go = new GameObject("[Physics2D]");
            instance = go.AddComponent<Physics2DRunner>();
        }

        // Unity runs the physics step after FixedUpdate; it stands still while timeScale is 0.
        private void FixedUpdate()
        {
            float dt = Time.deltaTime;
            bodies.RemoveAll(b => !Alive(b));
            foreach (Rigidbody2D b in bodies.ToArray())
            {
                if (!b.gameObject.activeInHierarchy) continue;
                Vector2 v = b.velocity;
                v.y += Gravity * b.gravityScale * dt;
                v *= 1f / (1f + dt * b.drag);
                b.velocity = v;
                // Bodies move freely with no collision response, while Unity stops solid colliders
                // from passing through each other.
                b.transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
            }
            Collider2D[] cols = EngineHost.s_Behaviours.OfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Any two overlapping colliders on different objects count as a contact, with
                    // no trigger flag or Rigidbody2D needed, and only OnTriggerEnter2D is sent.
                    // Unity needs a trigger collider and a Rigidbody2D on one side, and also sends
                    // Stay and Exit messages.
                    if (a.gameObject == b.gameObject || !a.isActiveAndEnabled || !b.isActiveAndEnabled || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            contacts = now;
        }

        private static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        // To the collider's object and, if the collider hangs under a Rigidbody2D, to the body's object.
        private static void Send(Collider2D to, Collider2D other)
        {
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody2D body = to.GetComponentInParent<Rigidbody2D>();
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = Handler(mb.GetType());
                    if (m == null) continue;
                    try { m.Invoke(mb, new object[] { other }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
        }

        private static MethodInfo Handler(Type type)
        {
            if (handlers.TryGetValue(type, out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == "OnTriggerEnter2D" && x.GetParameters().Length == 1
                    && x.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider2D)));
            return handlers[type] = m;
        }
    }
}
