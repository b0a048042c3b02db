/*
 * Looks up a player by ID through the UM_GameServiceManager singleton and writes their name out.
 * When continuous is false, the action finishes after one lookup. Otherwise it retries every frame
 * until the player is found.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Ultimate Mobile")]
	[Tooltip ("Retrieves friends")]
	public class getNativeFriendInfo : FsmStateAction
	{
		[ActionSection ("Inputs")]
		public FsmString friendID;

		[ActionSection ("Outputs")]
		public FsmString name;

		[ActionSection ("Options")]
		public bool continuous;


		private bool dataExists = false;

		public override void Reset() 
		{		

			friendID = null;
			name = null;
			// A newly reset action keeps polling by default.
			continuous = true;


		}
		
		public override void OnEnter()
		{
	
			checkData();

			// Finish may already have been called inside checkData if the player was found.
			if(!continuous) {

				Finish();
			}

		}

		public override void OnUpdate()
		{
			
			checkData();



		}


		void checkData(){
						
			UM_Player player = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetPlayer(friendID.Value);

			// A null result means the player is not yet available. The output is left unchanged,
			// and polling goes on.
			dataExists = player != null;

			if (dataExists) {

				name.Value = player.Name;

				Finish();

			} 
			
		}
	}
}
