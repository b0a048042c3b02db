using UnityEngine;

/// <summary>
/// The stone's position along its player's virtual path.
/// </summary>
public class vSplinePos : MonoBehaviour {
	public float vPos;
}
