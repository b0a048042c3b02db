// Stand-in for UnityEngine.Transform: the parent/child tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion localRot = Quaternion.identity;
		Vector3 localEuler;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform newParent)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = pos;
			rotation = rot;
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string n)
		{
			foreach (Transform child in children)
				if (child.name == n) return child;
			return null;
		}

		Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition) + parentTransform.position; }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; localEuler = value.eulerAngles; }
		}

		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set { localRot = Quaternion.Euler(value); localEuler = Quaternion.Normalise(value); }
		}

		bool parentUnrotated { get { return parentTransform == null || (parentTransform.parentUnrotated && parentTransform.localRot == Quaternion.identity); } }

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return parentUnrotated ? localEuler : rotation.eulerAngles; }
			set { if (parentUnrotated) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}

		internal void Broadcast(string message)
		{
			foreach (Component c in gameObject.components.ToArray())
				if (c is Behaviour b && b.enabled) c.Send(message);
			foreach (Transform child in children.ToArray())
				if (child.gameObject.activeSelf) child.Broadcast(message);
		}
	}
}
