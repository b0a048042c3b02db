// Stand-in for Curvy's CurvySpline: a polyline through its child control points, with TF measured along its length.
using System.Collections.Generic;
using UnityEngine;

public class CurvySpline : MonoBehaviour
{
	List<Vector3> Points()
	{
		List<Vector3> points = new List<Vector3>();
		foreach (Transform cp in transform) points.Add(cp.position);
		return points;
	}

	public float Length
	{
		get
		{
			List<Vector3> p = Points();
			float length = 0;
			for (int i = 1; i < p.Count; i++) length += Vector3.Distance(p[i - 1], p[i]);
			return length;
		}
	}

	// The world position at a fraction tf (0 to 1) of the length.
	public Vector3 Interpolate(float tf)
	{
		List<Vector3> p = Points();
		float left = Mathf.Clamp(tf, 0, 1) * Length;
		for (int i = 1; i < p.Count; i++)
		{
			float d = Vector3.Distance(p[i - 1], p[i]);
			if (left <= d && d > 0) return p[i - 1] + (p[i] - p[i - 1]) * (left / d);
			left -= d;
		}
		return p[p.Count - 1];
	}

	// The tf of the point on the spline nearest to a world position.
	public float GetNearestPointTF(Vector3 position)
	{
		List<Vector3> p = Points();
		float total = Length, along = 0, best = float.MaxValue, bestTF = 0;
		for (int i = 1; i < p.Count; i++)
		{
			Vector3 seg = p[i] - p[i - 1];
			float d = seg.magnitude;
			float s = d == 0 ? 0 : Mathf.Clamp(((position.x - p[i - 1].x) * seg.x + (position.y - p[i - 1].y) * seg.y + (position.z - p[i - 1].z) * seg.z) / (d * d), 0, 1);
			float dist = Vector3.Distance(position, p[i - 1] + seg * s);
			if (dist < best) { best = dist; bestTF = total == 0 ? 0 : (along + s * d) / total; }
			along += d;
		}
		return bestTF;
	}
}
