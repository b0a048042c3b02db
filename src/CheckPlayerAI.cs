/*
 * Reads the AI setting from a player's PlayerData component and sends the event that matches it to
 * the chosen target. The action finishes on entry, so it never waits across frames. Any exception
 * during the lookup, such as a missing object or component, is caught and logged, and then no
 * event is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Tordevik.Tsuro;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Check a player's AI.")]
	[System.Serializable]
	public class CheckPlayerAI : FsmStateAction
	{
		/// <summary>
		/// The object must carry a PlayerData component, because its AI field picks which of the
		/// four events fires.
		/// </summary>
		[ActionSection("Data")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The object to check - MUST BE A PLAYER!")]
		public FsmGameObject playerObject;

		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;

		[Tooltip("Send the following event if no AI.")]
		public FsmEvent noAI;

		[Tooltip("Send the following event if Easy AI.")]
		public FsmEvent easyAI;

		[Tooltip("Send the following event if Medium AI.")]
		public FsmEvent mediumAI;

		[Tooltip("Send the following event if Hard AI.")]
		public FsmEvent hardAI;
		

		public override void Reset()
		{
			playerObject   = null;
			eventTarget = null;
			noAI = null;
			easyAI = null;
			mediumAI = null;
			hardAI = null;
		}
		
		public override void OnEnter()
		{
			// The try also covers the logging. A null playerObject.Value throws at the name lookup
			// and goes to the catch before any event is sent.
			try
			{
				Debug.Log("CHECK AI" + "\n" + "Game Object: " + this.Fsm.GameObjectName  + "\n" + "Fsm: " + this.Fsm.Name + "\n" + "State: " + this.Fsm.ActiveStateName);
				Debug.Log("Player Object: " + playerObject.Value.name);

				// An AI value outside the four listed cases sends no event, and the action still
				// finishes.
				switch(playerObject.Value.GetComponent<PlayerData>().AI)
				{
					case AIType.None:
					Fsm.Event(eventTarget, noAI);
					break;
					
					case AIType.Easy:
					Fsm.Event(eventTarget, easyAI);
					break;
					
					case AIType.Medium:
					Fsm.Event(eventTarget, mediumAI);
					break;
					
					case AIType.Hard:
					Fsm.Event(eventTarget, hardAI);
					break;
				}
			}
			catch
			{
				// The catch swallows every exception and logs only where the FSM is, not the
				// exception itself.
				Debug.Log("CHECK AI FAIL" + "\n" + "Game Object: " + this.Fsm.GameObjectName  + "\n" + "Fsm: " + this.Fsm.Name + "\n" + "State: " + this.Fsm.ActiveStateName);
			}
			
			// Finish runs on both the success path and the failure path.
			this.Finish();
		}
	}
}
