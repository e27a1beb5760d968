// Part of the stand-in for the Unity engine: 2D physics with axis-aligned boxes, triggers and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>
    /// Moves every live body by gravity and its velocity, then sweeps the enabled colliders' boxes
    /// and sends only OnTriggerEnter2D to newly overlapping trigger pairs, with no Stay or Exit
    /// messages as Unity sends.
    /// </summary>
    public class Rigidbody2D : Component {
        public Vector2 velocity;

        internal void Integrate(float dt) {
            // Every body gets full gravity; this stub has no gravityScale, mass, drag or kinematic
            // bodies, unlike Unity's Rigidbody2D.
            velocity += Physics2D.gravity * dt;
            if (velocity.x != 0 || velocity.y != 0) {
                Vector3 p = transform.position;
                transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            }
        }
    }

    public abstract class Collider2D : Behaviour {
        public bool isTrigger;
        /// <summary>The world box (axis-aligned).</summary>
        internal abstract Rect WorldBox();
        public Rigidbody2D attachedRigidbody {
            get {
                for (var t = transform; t != null; t = t.par) { var rb = t.go.GetComponent<Rigidbody2D>(); if (rb != null) return rb; }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        /// <summary>Around the position, size * |lossyScale|.</summary>
        internal override Rect WorldBox() {
            Vector3 p = transform.position, s = transform.lossyScale;
            // The box ignores rotation and has no offset, unlike Unity's BoxCollider2D, which
            // turns with the transform.
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(p.x - w / 2, p.y - h / 2, w, h);
        }
    }

    public struct RaycastHit2D {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
    }

    public static class Physics2D {
        public static readonly Vector2 defaultGravity = new Vector2(0, -9.81f);
        public static Vector2 gravity = defaultGravity;

        // Trigger pairs overlapping after the last step.
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void ResetState() {
            gravity = defaultGravity;
            touching.Clear();
        }

        internal static bool Overlaps(Rect a, Rect b) {
            return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
        }

        static List<Collider2D> LiveColliders() {
            var l = new List<Collider2D>();
            foreach (var c in EngineHost.LiveComponents<Collider2D>()) if (c.m_Enabled) l.Add(c);
            return l;
        }

        /// <summary>One physics step: bodies move, then trigger pairs that begin to overlap get OnTriggerEnter2D.</summary>
        internal static void Step(float dt) {
            foreach (var rb in EngineHost.LiveComponents<Rigidbody2D>()) rb.Integrate(dt);

            var cols = LiveColliders();
            int n = cols.Count;
            var boxes = new Rect[n];
            var bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++) { boxes[i] = cols[i].WorldBox(); bodies[i] = cols[i].attachedRigidbody; }
            var now = new HashSet<(int, int)>();
            var began = new List<(Collider2D, Collider2D)>();
            // Sweep along x: sorted by left edge, a box only meets the boxes that start before its right edge.
            var idx = new int[n];
            for (int i = 0; i < n; i++) idx[i] = i;
            Array.Sort(idx, (p, q) => boxes[p].xMin != boxes[q].xMin ? boxes[p].xMin.CompareTo(boxes[q].xMin) : cols[p].order.CompareTo(cols[q].order));
            for (int ii = 0; ii < n; ii++) {
                int i = idx[ii];
                for (int jj = ii + 1; jj < n && boxes[idx[jj]].xMin < boxes[i].xMax; jj++) {
                    int j = idx[jj];
                    Collider2D a = cols[i], b = cols[j];
                    if (a.order > b.order) { var tmp = a; a = b; b = tmp; }
                    // Pairs of two solid colliders are skipped, so they pass through each other
                    // with no OnCollisionEnter2D, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.go == b.go || (bodies[i] != null && (object)bodies[i] == bodies[j])) continue;
                    // As in Unity, a pair gets trigger messages only when at least one has a Rigidbody2D.
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (!Overlaps(boxes[i], boxes[j])) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (!touching.Contains(key)) began.Add((a, b));
                }
            }
            touching = now;
            foreach (var (a, b) in began) {
                if (a.destroyed || b.destroyed) continue;
                Send(a, b, "OnTriggerEnter2D");
                Send(b, a, "OnTriggerEnter2D");
            }
        }

        static void Send(Collider2D self, Collider2D other, string message) {
            if (self.destroyed) return;
            EngineHost.SendEvent(self.go, message, other, true);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go) EngineHost.SendEvent(rb.go, message, other, true);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (var c in LiveColliders())
                if (RayBox(origin, d, c.WorldBox(), out float t)) hits.Add(new RaycastHit2D { point = origin + d * t, distance = t, collider = c });
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // Slab test against an axis-aligned box; a ray starting inside hits at distance 0.
        static bool RayBox(Vector2 o, Vector2 d, Rect r, out float t) {
            float tmin = 0, tmax = float.PositiveInfinity;
            t = 0;
            for (int axis = 0; axis < 2; axis++) {
                float oo = axis == 0 ? o.x : o.y, dd = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? r.xMin : r.yMin, hi = axis == 0 ? r.xMax : r.yMax;
                if (Math.Abs(dd) < 1e-9f) {
                    if (oo < lo || oo > hi) return false;
                    continue;
                }
                float t1 = (lo - oo) / dd, t2 = (hi - oo) / dd;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
