// The host's part of the engine stand-in: the scene's objects, one frame of the game loop, and a fresh scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		// Plug-ins that move things each frame (tweens) add themselves here.
		public static event Action OnFrame;
		static readonly List<Action> later = new List<Action>();

		// A service stand-in's reply, delivered at the start of the next frame as a network reply would be.
		internal static void Later(Action reply) { later.Add(reply); }

		/// <summary>
		/// One frame: time moves on by Time.deltaTime, service replies arrive, then Start (once) and Update run on each
		/// active and enabled MonoBehaviour, which also runs the PlayMaker states, then their
		/// coroutines, the plug-ins, OnPostRender on the behaviours beside each enabled camera, finished level loads,
		/// and last the deferred destroys.
		/// </summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Action[] replies = later.ToArray();
			later.Clear();
			foreach (Action reply in replies) reply();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || !mb.isActiveAndEnabled) continue;
					if (!mb.started) { mb.started = true; mb.Send("Start"); }
					mb.Send("Update");
					foreach (Coroutine co in mb.coroutines.ToArray())
						if (!co.Step()) mb.coroutines.Remove(co);
				}
			if (OnFrame != null) OnFrame();
			foreach (GameObject go in scene.ToArray())
				if (go.GetComponent<Camera>() is Camera cam && cam.isActiveAndEnabled)
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour b && !b.destroyed && b.isActiveAndEnabled) b.Send("OnPostRender");
			foreach (AsyncOperation op in loads) op.progress = 1f;
			loads.Clear();
			foreach (Object o in pendingDestroy.ToArray()) o.DestroyNow();
			pendingDestroy.Clear();
		}

		/// <summary>An empty scene: no objects, no global variables, prefs or recorded calls, time at zero.</summary>
		public static void NewScene()
		{
			foreach (GameObject go in scene.ToArray()) go.DestroyNow();
			scene.Clear();
			pendingDestroy.Clear();
			later.Clear();
			loads.Clear();
			PlayerPrefs.prefs.Clear();
			Application.openedURLs.Clear();
			RenderTexture.active = null;
			Time.time = 0;
			Time.frameCount = 0;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables = new HutongGames.PlayMaker.FsmVariables();
			Holoville.HOTween.HOTween.tweens.Clear();
		}
	}
}
