// Stand-in for Unity's Transform (local/world position, euler rotation, scale, parent and children),
// written for this project.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Local rotation is kept only as Euler angles, and this stub has no localEulerAngles or
		/// localRotation, which Unity's Transform provides.
		/// </summary>
		Vector3 lp, le, ls = Vector3.one;
		Transform p;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);

		bool Unrotated => le == Vector3.zero && (p is null || p.Unrotated);
		/// <summary>
		/// This rotation can only be read inside this stub, while Unity's Transform has a public
		/// rotation with a setter.
		/// </summary>
		internal Quaternion rotation => Unrotated ? Quaternion.identity : p is null ? Quaternion.Euler(le) : Quaternion.Mul(p.rotation, Quaternion.Euler(le));

		public Vector3 position
		{
			get => p is null ? lp : p.TransformPoint(lp);
			set => lp = p is null ? value : p.InverseTransformPoint(value);
		}

		public Vector3 eulerAngles
		{
			get => p is null || p.Unrotated ? le : rotation.eulerAngles;
			set => le = p is null || p.Unrotated ? Wrap(value) : Quaternion.Mul(Quaternion.Inverse(p.rotation), Quaternion.Euler(value)).eulerAngles;
		}

		internal static Vector3 Wrap(Vector3 e) => new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }

		internal Vector3 TransformPoint(Vector3 v)
		{
			var q = lp + Quaternion.Rotate(Quaternion.Euler(le), Vector3.Scale(ls, v));
			return p is null ? q : p.TransformPoint(q);
		}

		Vector3 InverseTransformPoint(Vector3 w)
		{
			var q = Quaternion.Rotate(Quaternion.Inverse(Quaternion.Euler(le)), (p is null ? w : p.InverseTransformPoint(w)) - lp);
			return new Vector3(q.x / ls.x, q.y / ls.y, q.z / ls.z);
		}

		public Vector3 right => TransformDirection(Vector3.right);
		public Vector3 up => TransformDirection(Vector3.up);
		public Vector3 forward => TransformDirection(Vector3.forward);
		public Vector3 TransformDirection(Vector3 direction) => Quaternion.Rotate(rotation, direction);

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get => p;
			set
			{
				Vector3 pos = position, rot = eulerAngles, sc = lossyScale;
				SetParentRaw(value);
				position = pos;
				eulerAngles = rot;
				ls = p is null ? sc : new Vector3(sc.x / p.lossyScale.x, sc.y / p.lossyScale.y, sc.z / p.lossyScale.z);
				if (gameObject.activeInHierarchy) Host.Activated(gameObject);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			p?.children.Remove(this);
			p = value;
			value?.children.Add(this);
		}

		internal void Collect(List<GameObject> all)
		{
			all.Add(gameObject);
			foreach (var c in children) c.Collect(all);
		}

		public int childCount => children.Count;

		// A direct child by name, or a path "a/b".
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
