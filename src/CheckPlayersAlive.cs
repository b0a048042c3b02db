using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Check if any players are still alive.")]
	[System.Serializable]
	public class CheckPlayersAlive : FsmStateAction
	{
		[ActionSection("Data")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The folder containing the players!")]
		public FsmGameObject playersObject;

		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;
		
		[Tooltip("Send the following event if still alive.")]
		public FsmEvent eventAlive;

		[Tooltip("Send the following event if all dead.")]
		public FsmEvent eventDead;
		

		public override void Reset()
		{
			playersObject   = null;
			eventTarget = null;
			eventAlive = null;
			eventDead = null;
		}
		
		/// <summary>
		/// humanAlive becomes true when at least one player with AI None is alive. That case sends
		/// eventAlive. AI players are ignored, and no children gives eventDead.
		/// </summary>
		public override void OnEnter()
		{
			bool humanAlive = false;
				
			// Every child must carry a PlayerData component.
			foreach(Transform child in playersObject.Value.transform)
			{
				if (child.gameObject.GetComponent<PlayerData>().AI == Tordevik.Tsuro.AIType.None)
				{
					if (child.gameObject.GetComponent<PlayerData>().Alive)
					{
						humanAlive = true;
					}
				}
			}

			if (humanAlive) 
			{
				Fsm.Event(eventTarget, eventAlive);
			} else {
				Fsm.Event(eventTarget, eventDead);
			}
			
			this.Finish();
		}
	}
}
