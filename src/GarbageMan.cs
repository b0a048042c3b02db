/*
 * Forces a full garbage collection on each frame whose count is a multiple of 15.
 */
using System;
using UnityEngine;

public class GarbageMan : MonoBehaviour {



	void Update () {
		if (Time.frameCount % 15 == 0)
			System.GC.Collect();
	}
}
