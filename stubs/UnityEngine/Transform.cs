// Plain stand-in of Unity's Transform: a hierarchy of local positions, rotations and scales.
// Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		private Transform mParent;
		internal List<Transform> children = new List<Transform> ();

		/// <summary>As in Unity, a new parent keeps the world position.</summary>
		public Transform parent {
			get { return mParent; }
			// Only the world position is kept here: localRotation and localScale stay as they
			// were, whereas Unity also keeps the world rotation and scale when the parent changes.
			set {
				Vector3 world = position;
				SetParentKeepLocal (value);
				position = world;
			}
		}

		internal void SetParentKeepLocal (Transform value)
		{
			if (mParent != null)
				mParent.children.Remove (this);
			mParent = value;
			if (value != null)
				value.children.Add (this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Quaternion rotation {
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
		}

		private Vector3 lossyScale {
			get { return mParent == null ? localScale : Vector3.Scale (mParent.lossyScale, localScale); }
		}

		public Vector3 position {
			get {
				if (mParent == null)
					return localPosition;
				return mParent.position + mParent.rotation * Vector3.Scale (mParent.lossyScale, localPosition);
			}
			set {
				if (mParent == null) {
					localPosition = value;
					return;
				}
				Vector3 local = Quaternion.Inverse (mParent.rotation) * (value - mParent.position);
				Vector3 scale = mParent.lossyScale;
				localPosition = new Vector3 (local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler (eulers);
			if (relativeTo == Space.Self)
				localRotation = localRotation * turn;
			else if (mParent == null)
				localRotation = turn * localRotation;
			else
				localRotation = Quaternion.Inverse (mParent.rotation) * turn * rotation;
		}

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection (Vector3 direction)
		{
			return Quaternion.Inverse (rotation) * direction;
		}

		/// <summary>Finds a descendant by a path of child names, such as "Grid/Item01".</summary>
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
	}
}
