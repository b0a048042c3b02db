using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene and drives actions through the host stand-in.
public abstract class HostTest
{
	protected HostTest() { Host.NewScene(); Time.deltaTime = 1f / 60f; }

	protected static PlayMakerFSM Fsm(string name = "Owner") { return new GameObject(name).AddComponent<PlayMakerFSM>(); }

	// Enters a state with the actions on the FSM and advances frames until it is left.
	public static PlayMakerFSM Run(PlayMakerFSM fsm, params FsmStateAction[] actions)
	{
		fsm.EnterState(actions);
		for (int i = 0; i < 1000 && fsm.StateActive; i++) Host.Frame();
		return fsm;
	}

	protected static PlayMakerFSM Run(params FsmStateAction[] actions) { return Run(Fsm(), actions); }

	// Each action enters a state on an FSM of its own, which another event then leaves before any reply.
	protected static PlayMakerFSM[] EnteredThenLeft(params FsmStateAction[] actions)
	{
		return actions.Select(a => { PlayMakerFSM f = Fsm(); f.EnterState(a); f.SendEvent("BACK"); return f; }).ToArray();
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	protected static FsmOwnerDefault Target(GameObject go) { return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go }; }

	protected static PlayMakerArrayListProxy List(GameObject go, string name, params object[] items)
	{
		PlayMakerArrayListProxy p = go.AddComponent<PlayMakerArrayListProxy>();
		p.referenceName = name;
		p.arrayList.AddRange(items);
		return p;
	}

	// Collects what Debug.Log prints while the test runs.
	protected static List<string> Logs()
	{
		List<string> logs = new List<string>();
		Application.logMessageReceived = (text, stack, type) => logs.Add(text);
		return logs;
	}
}
