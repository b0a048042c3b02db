/*
 * Checks whether every player under playerFolder, apart from the child named Player 1, uses the
 * same AI level, and sends the matching event. Each level flag starts true and is cleared by any
 * player whose AI differs, so one mismatch rules that level out. Every other child must carry
 * PlayerData.
 */
using UnityEngine;
using Tordevik.Tsuro; //we need to know about the enums dang it!

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Check every player's AI.")]
	public class CheckAllAI : FsmStateAction
	{
		[ActionSection("Data")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The object containing all the players!")]
		public FsmGameObject playerFolder;
		
		[Tooltip("Send the following event if no or mixed AI.")]
		public FsmEvent noneOrMixed;
		[Tooltip("Send the following event if all Easy AI.")]
		public FsmEvent allEasy;
		[Tooltip("Send the following event if all Medium AI.")]
		public FsmEvent allMedium;
		[Tooltip("Send the following event if all Hard AI.")]
		public FsmEvent allHard;

		public override void Reset()
		{
			playerFolder = null;

			noneOrMixed = null;
			allEasy = null;
			allMedium = null;
			allHard = null;
		}
		
		public override void OnEnter()
		{
			bool isEasy = true;
			bool isMedium = true;
			bool isHard = true;
			
			Transform children = playerFolder.Value.transform;
			Transform thisChild = null;

			int childIndex = 0;
			
			for (childIndex = 0; childIndex < children.childCount; childIndex++)
			{
				thisChild = children.GetChild(childIndex);
				// Player 1 is excluded by name, so its AI never affects the result.
				if(thisChild.name != "Player 1") {
					AIType theirAI = thisChild.GetComponent<PlayerData>().AI;
					
					if(theirAI != AIType.Easy) {isEasy = false;}
					if(theirAI != AIType.Medium) {isMedium = false;}
					if(theirAI != AIType.Hard) {isHard = false;}
				}
				
			}
			
			// The three checks are separate ifs. With no children besides Player 1, all flags stay
			// true and all three events are sent.
			if(isEasy) {
				Fsm.Event (allEasy);
			} 
			if(isMedium) {
				Fsm.Event (allMedium);
			}
			if(isHard) {
				Fsm.Event (allHard);
			}
			if(!isEasy && !isMedium && !isHard ) {
				Fsm.Event (noneOrMixed);
			}
			
			Finish();
		}
	}
}
