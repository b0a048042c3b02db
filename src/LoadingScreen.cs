/*
 * Loads the "Tsuro" scene asynchronously and stretches LoadingBar's x scale as it loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public GameObject LoadingBar;
	public float AspectMod = 9.65f;

	private AsyncOperation async = null;
	private float Scale = 1.0f;

	void Start() {
		float width = Screen.width;
		float height = Screen.height;
		// Bar length at full progress is aspect ratio times AspectMod: 16:9 gives about 1.78 ×
		// 9.65 ≈ 17.2.
		Scale = width/height * AspectMod;
		AsyncLoadLevel("Tsuro");
	}
	// Update is called once per frame
	void Update () {
		if (async != null)
			LoadingBar.transform.localScale = new Vector3 (async.progress * Scale, 0.1f, 1);
	}

	void AsyncLoadLevel(string levelName) {
		async = Application.LoadLevelAsync(levelName);
		StartCoroutine(Load());
    }

	IEnumerator Load() {
		yield return async;
	}
}
