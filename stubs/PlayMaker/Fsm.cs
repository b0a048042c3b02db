// Stand-in for PlayMaker's runtime: Fsm, FsmStateAction, the PlayMakerFSM component and ActionHelpers.
// PlayMakerFSM.EnterState and Events are the host's part: the editor's states and transitions are not here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		internal PlayMakerFSM owner;
		public static FsmEventData EventData { get; } = new FsmEventData();

		public FsmVariables Variables { get; } = new FsmVariables();
		public string Name { get { return owner.FsmName; } }
		public string GameObjectName { get { return owner.gameObject.name; } }
		public string ActiveStateName { get { return owner.ActiveStateName; } }

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return owner.gameObject;
			return ownerDefault.GameObject.Value;
		}

		public void Event(FsmEvent fsmEvent) { Event(null, fsmEvent); }

		// A null event is ignored; a null target means this FSM.
		public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent)
		{
			if (fsmEvent == null) return;
			IEnumerable<PlayMakerFSM> targets = new[] { owner };
			if (eventTarget != null)
			{
				GameObject go = GetOwnerDefaultTarget(eventTarget.gameObject);
				switch (eventTarget.target)
				{
					case FsmEventTarget.EventTarget.GameObject: targets = PlayMakerFSM.On(go); break;
					case FsmEventTarget.EventTarget.GameObjectFSM: targets = PlayMakerFSM.On(go).Where(f => f.FsmName == eventTarget.fsmName.Value); break;
					case FsmEventTarget.EventTarget.FSMComponent: targets = new[] { eventTarget.fsmComponent }; break;
					case FsmEventTarget.EventTarget.BroadcastAll: targets = PlayMakerFSM.All(); break;
				}
			}
			foreach (PlayMakerFSM fsm in targets.ToArray()) fsm.Receive(fsmEvent.Name);
		}
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }
		public bool Finished { get; private set; }

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
		public void Finish() { Finished = true; }
		public void LogError(string text) { Debug.LogError(Fsm.Name + " : " + Fsm.ActiveStateName + " : " + GetType().Name + " : " + text); }

		internal void Start(Fsm fsm) { Fsm = fsm; Finished = false; }
	}

	public static class ActionHelpers
	{
		public static PlayMakerFSM GetGameObjectFsm(GameObject go, string fsmName)
		{
			return PlayMakerFSM.On(go).FirstOrDefault(f => f.FsmName == fsmName);
		}
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName = "FSM";
	public HutongGames.PlayMaker.Fsm Fsm { get; }
	public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return Fsm.Variables; } }

	// The host's record of every event this FSM received, in order.
	public readonly List<string> Events = new List<string>();

	HutongGames.PlayMaker.FsmStateAction[] state = new HutongGames.PlayMaker.FsmStateAction[0];
	int statesEntered, actionsEntered;
	bool stateLeft = true;

	public PlayMakerFSM() { Fsm = new HutongGames.PlayMaker.Fsm { owner = this }; }

	public string ActiveStateName { get { return stateLeft ? "" : "State " + statesEntered; } }

	/// <summary>True while the state entered last still has an action running.</summary>
	public bool StateActive { get { return !stateLeft; } }

	/// <summary>
	/// The host enters a state: OnEnter runs on each action in order, then OnUpdate on each
	/// unfinished one every frame, until all have finished or an event takes the FSM out of
	/// the state, as a transition would. A state still running is left first.
	/// </summary>
	public void EnterState(params HutongGames.PlayMaker.FsmStateAction[] actions)
	{
		Leave();
		state = actions;
		statesEntered++;
		stateLeft = false;
		actionsEntered = 0;
		foreach (HutongGames.PlayMaker.FsmStateAction a in actions)
		{
			if (stateLeft) break;
			a.Start(Fsm);
			actionsEntered++;
			a.OnEnter();
		}
		CheckFinished();
	}

	void Update()
	{
		if (stateLeft) return;
		foreach (HutongGames.PlayMaker.FsmStateAction a in state)
			if (!stateLeft && !a.Finished) a.OnUpdate();
		CheckFinished();
	}

	void CheckFinished() { if (state.All(a => a.Finished)) Leave(); }

	// Leaving the state runs OnExit on each action entered, as a transition does.
	void Leave()
	{
		if (stateLeft) return;
		stateLeft = true;
		foreach (HutongGames.PlayMaker.FsmStateAction a in state.Take(actionsEntered)) a.OnExit();
	}

	internal void Receive(string eventName)
	{
		Events.Add(eventName);
		Leave();
	}

	public void SendEvent(string eventName) { Receive(eventName); }

	public static void BroadcastEvent(string eventName)
	{
		foreach (PlayMakerFSM fsm in All()) fsm.Receive(eventName);
	}

	internal static IEnumerable<PlayMakerFSM> On(GameObject go)
	{
		return go.GetComponents<PlayMakerFSM>();
	}

	internal static IEnumerable<PlayMakerFSM> All()
	{
		return UnityEngine.Host.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<PlayMakerFSM>()).ToArray();
	}
}

// A namespace that src imports without using a member of it.
namespace HutongGames.Utility { public static class StringUtils { } }
