// Stand-in for Unity's physics as the scripts use it, written for this project: colliders are axis-aligned world
// boxes; trigger pairs get OnTriggerEnter/Stay/Exit; CharacterController.Move stands on the ground plane y = 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	/// <summary>
	/// This stub simulates nothing: velocity is never applied and no gravity acts, unlike Unity,
	/// where a non-kinematic Rigidbody is moved by the physics engine.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; !(t is null); t = t.parent)
					if (t.GetComponent(typeof(Rigidbody)) is Rigidbody r) return r;
				return null;
			}
		}

		internal virtual Vector3 Size => Vector3.one;
		internal virtual Vector3 Center => Vector3.zero;

		// The nearest self-or-ancestor object with a Rigidbody or CharacterController.
		internal GameObject Body()
		{
			for (var t = transform; !(t is null); t = t.parent)
				if (t.GetComponent(typeof(Rigidbody)) != null || t.GetComponent(typeof(CharacterController)) != null) return t.gameObject;
			return null;
		}

		/// <summary>
		/// Every collider shape becomes the axis-aligned world box around its rotated Size, so
		/// spheres and capsules overlap as boxes in this stub, whereas Unity tests their true
		/// shapes.
		/// </summary>
		internal (Vector3 min, Vector3 max) Bounds()
		{
			var t = transform;
			var c = t.TransformPoint(Center);
			var e = Vector3.Scale(Size, Vector3.Abs(t.lossyScale)) / 2;
			var r = t.rotation;
			var ext = Vector3.Abs(Quaternion.Rotate(r, new Vector3(e.x, 0, 0))) + Vector3.Abs(Quaternion.Rotate(r, new Vector3(0, e.y, 0)))
				+ Vector3.Abs(Quaternion.Rotate(r, new Vector3(0, 0, e.z)));
			return (c - ext, c + ext);
		}

		internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

		internal static List<Collider> Active()
		{
			var list = new List<Collider>();
			foreach (var go in Host.scene)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		static List<(Collider, Collider)> prev = new List<(Collider, Collider)>();

		internal static void ClearPairs() => prev.Clear();

		// Each frame: every overlapping pair where one is a trigger and they belong to different bodies (at least one).
		internal static void Triggers()
		{
			var cols = Active();
			var bodies = cols.ConvertAll(c => c.Body());
			var boxes = cols.ConvertAll(c => c.Bounds());
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!a.isTrigger && !b.isTrigger || ReferenceEquals(bodies[i], bodies[j]) || !Overlap(boxes[i], boxes[j])) continue;
					now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			var was = new HashSet<(Collider, Collider)>(prev);
			var set = new HashSet<(Collider, Collider)>(now);
			foreach (var p in prev) if (!set.Contains(p)) Tell(p, "OnTriggerExit");
			foreach (var p in now) Tell(p, was.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			prev = now;
		}

		static void Tell((Collider a, Collider b) p, string message)
		{
			p.a.gameObject.Send(message, true, p.b, SendMessageOptions.DontRequireReceiver);
			p.b.gameObject.Send(message, true, p.a, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one, center;
		internal override Vector3 Size => size;
		internal override Vector3 Center => center;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal override Vector3 Size => Vector3.one * (2 * radius);
		internal override Vector3 Center => center;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		public Vector3 center;
		internal override Vector3 Size => new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius);
		internal override Vector3 Center => center;
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f;
		public bool isGrounded { get; private set; }
		internal override Vector3 Size => new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius);
		internal override Vector3 Center => center;

		// Moves the transform, keeps the capsule bottom on or above y = 0, then reports the non-trigger colliders of other bodies it overlaps.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			var pos = transform.position + motion;
			var flags = CollisionFlags.None;
			float bottom = pos.y + center.y - height / 2;
			// Only the plane y = 0 blocks motion here, and Sides or Above are never returned. In
			// Unity other colliders also stop the controller, while this stub only reports them
			// through OnControllerColliderHit.
			if (bottom <= 0) { pos.y -= bottom; flags = CollisionFlags.Below; }
			transform.position = pos;
			isGrounded = flags != CollisionFlags.None;
			var me = Bounds();
			var body = Body();
			foreach (var o in Active())
			{
				if (o == this || o.isTrigger || ReferenceEquals(o.Body(), body)) continue;
				var other = o.Bounds();
				if (!Overlap(me, other)) continue;
				gameObject.Send("OnControllerColliderHit", true, new ControllerColliderHit { collider = o, moveDirection = motion.normalized, normal = Normal(me, other) }, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}

		// Along the axis of least penetration, pointing from the other box towards this one.
		static Vector3 Normal((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
		{
			var d = (a.min + a.max - b.min - b.max) / 2;
			float px = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
			float py = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
			float pz = Math.Min(a.max.z, b.max.z) - Math.Max(a.min.z, b.min.z);
			if (py <= px && py <= pz) return new Vector3(0, d.y < 0 ? -1 : 1, 0);
			if (px <= pz) return new Vector3(d.x < 0 ? -1 : 1, 0, 0);
			return new Vector3(0, 0, d.z < 0 ? -1 : 1);
		}
	}
}
