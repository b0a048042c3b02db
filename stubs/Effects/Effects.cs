// Stand-ins for the effect components the actions drive: camera shake, timed trail and the two mesh exploders. Nothing is drawn.
using System.Collections;
using UnityEngine;

public class PerlinShake : MonoBehaviour
{
	public float duration = 0.5f, speed = 1f, magnitude = 0.1f;

	public void PlayShake() { StartCoroutine(Shake()); }

	// Moves the object about its place for duration seconds, then puts it back.
	IEnumerator Shake()
	{
		Vector3 rest = transform.localPosition;
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			float fade = magnitude * (1 - t / duration);
			transform.localPosition = rest + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * fade;
			yield return null;
		}
		transform.localPosition = rest;
	}
}

public class TimedTrailRenderer : MonoBehaviour
{
	public Color trailColor = Color.white;
	public Material material;
	public GameObject o;
}

public class MeshExploder : MonoBehaviour
{
	// The fragments are one new object where this one stands.
	public void Explode()
	{
		new GameObject(name + " Fragments").transform.position = transform.position;
	}
}

public class AdvancedExploder : MonoBehaviour
{
	public GameObject Explode()
	{
		GameObject explosion = new GameObject(name + " Explosion");
		explosion.transform.position = transform.position;
		explosion.AddComponent<AdvancedExplosion>();
		return explosion;
	}
}

public class AdvancedExplosion : MonoBehaviour
{
	public float explosionTime;
}
