/*
 * Copies the next player's seat index and the turn from the first request in the bank into FSM
 * outputs.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("NATIVE WAIT MODE - Looks to see who we are waiting for.")]
	public class getNativeWhoWaitinFor : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[ActionSection("Output")]
		
		[Tooltip("The index of the player whose turn it currently is.")] 
		public FsmInt waitIndex;
		
		[Tooltip("The main game turn. More of a round than a turn really.")] 
		public FsmInt gameTurn;
		
		
		public override void Reset()
		{
			requestBankObject = null;
			waitIndex = null;
			gameTurn = null;
		}
		
		public override void OnEnter()
		{
			GameObject target = Fsm.GetOwnerDefaultTarget(requestBankObject);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			// Throws if the bank holds no request. The new request created just above is replaced
			// at once.
			r = bank.requests[0];
			
			waitIndex.Value = r.nextPlayer;
			gameTurn.Value = r.gameTurn;
			
			Finish();
		}
	}
}
