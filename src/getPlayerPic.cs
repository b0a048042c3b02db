/*
 * Loads a player's profile photo, small or big, into an FSM texture and sends success or fail. IDs
 * starting with auto are placeholder entries built by getPlayerData: automatch fails at once, and
 * the auto,gameID,participant form looks up that participant in the current match of the global
 * Native TBM Manager object. Any other ID is loaded through the game service when it is connected.
 * A photo already held is returned at once; otherwise a load is started, a handler waits for it
 * while OnUpdate counts toward the timeout, and OnExit detaches any handler left over.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Ultimate Mobile")]
	[Tooltip("Get the player's profile pic.")]
	public class getPlayerPic : FsmStateAction
	{

		[ActionSection("Input")]
		[UIHint(UIHint.FsmString)]
		[Tooltip("The leaderboard's ID.")]
		public FsmString playerID;

		[UIHint(UIHint.FsmBool)]
		[Tooltip("Get the big photo?")]
		public FsmBool bigPhoto;
		
		[UIHint(UIHint.FsmFloat)]
		[Tooltip("If it takes too long send a fail message.")]
		public FsmFloat timeOut;

		[ActionSection("Output")]
		[UIHint(UIHint.FsmTexture)]
		[Tooltip("The variable to store the image in.")]
		public FsmTexture profilePic;



		[ActionSection("Events")]

		[Tooltip("Send the following event on succesful game start.")]
		public FsmEvent success;

		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;


		/// <summary>
		/// Seconds since the load started; reset in OnEnter on each path that waits for a photo.
		/// </summary>
		float timeElapsed;

		UM_Player player;
		UM_TBM_Participant theParticipant;


		public override void Reset()
		{
			playerID=null;
			bigPhoto=false;
			timeOut=5f;
			profilePic=null;
			success = null;
			fail = null;
			

		}

		
		public override void OnEnter() {

			try
			{
				Debug.Log("Getting Pic for "+playerID.Value);
				// An ID shorter than four characters makes Substring throw, which the catch turns
				// into fail.
				if(playerID.Value.Substring(0,4) == "auto")
				{
					Debug.Log("Auto Detected!");

					// For "automatch", the five characters from index 4 are "match"; for
					// "auto,42,p_2" they are ",42,p", so that ID goes on to the split.
					if(playerID.Value.Substring(4,5) == "match"){
						Fsm.Event(fail);
					}
					else{						
						timeElapsed = 0f;
						string[] bits = playerID.Value.Split(new char[]{',' });
						string participantID = bits[2];
						Debug.Log ("Participant ID = "+participantID);
						var thisMatch = FsmVariables.GlobalVariables.FindFsmGameObject("Native TBM Manager").Value.GetComponent<NativeTurnbasedData>().currentMatch;

						// If no participant has that ID, FindIndex returns -1 and the indexer
						// throws, which also ends in fail.
						int participantIndex = thisMatch.Participants.FindIndex(x => x.Id == participantID);
						theParticipant = thisMatch.Participants[participantIndex];
						
						if(!bigPhoto.Value){
							theParticipant.LoadSmallPhoto();
							theParticipant.SmallPhotoLoaded+= HandleParticipantPhotoLoaded;
						}
						else{
							theParticipant.LoadBigPhoto();
							theParticipant.BigPhotoLoaded+= HandleParticipantPhotoLoaded;
						}
						
					}

				}
				else if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
				{

					timeElapsed=0f;

					Debug.Log("Getting Player Pic with ID "+playerID.Value);

					player =SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetPlayer(playerID.Value);
					if(!bigPhoto.Value){
						Debug.Log("Getting small pic.");
						// A photo already held by the player object is used directly and success
						// is sent without waiting.
						if(player.SmallPhoto==null){
							Debug.Log("No small photo for "+player.PlayerId);
							player.LoadSmallPhoto();
							player.SmallPhotoLoaded+= HandlePhotoLoaded;
						}
						else{
							Debug.Log("Small photo already present for "+player.PlayerId);
							profilePic.Value=(Texture)player.SmallPhoto;
							Fsm.Event(success);
						}
					}
					else{
						Debug.Log("Getting big pic.");
						if(player.BigPhoto==null){
							player.LoadBigPhoto();
							player.BigPhotoLoaded+= HandlePhotoLoaded;
						}
						else{
							profilePic.Value=(Texture)player.BigPhoto;
							Fsm.Event(success);
						}
					}


				}
				else{
					Fsm.Event(fail);
				}
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				if (fail != null){
					Fsm.Event(fail);
				}
			}

		}

		public override void OnUpdate()
		{
			timeElapsed+=Time.deltaTime;
			// Each frame adds its deltaTime, so the timeout is reached on the first frame where
			// the total meets timeOut, five seconds by default.
			if(timeElapsed >= timeOut.Value)
			{
				Debug.Log("Player Photo fail");
				
				if (fail != null){
					Fsm.Event(fail);
				}
			}
			
		}

		public override void OnExit()
		{
			// A photo that arrives after the state is left no longer reaches it.
			if(player != null){
				player.SmallPhotoLoaded-= HandlePhotoLoaded;
				player.BigPhotoLoaded-= HandlePhotoLoaded;
			}
			if(theParticipant != null){
				theParticipant.SmallPhotoLoaded-= HandleParticipantPhotoLoaded;
				theParticipant.BigPhotoLoaded-= HandleParticipantPhotoLoaded;
			}
		}
				
		void HandlePhotoLoaded(Texture2D obj)
		{
			try
			{
				// bigPhoto picks which of the two events this handler was attached to, so it must
				// not change while waiting.
				if(!bigPhoto.Value){
					player.SmallPhotoLoaded-= HandlePhotoLoaded;
				}
				else{
					player.BigPhotoLoaded-= HandlePhotoLoaded;
				}
				Debug.Log("Player Photo loaded");
				profilePic.Value=(Texture)obj;
				Fsm.Event(success);
				
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				if (fail != null){
					Fsm.Event(fail);
				}
			}
		}

		void HandleParticipantPhotoLoaded(Texture2D obj)
		{
			try
			{
				Debug.Log("Participant Photo loaded");
				Debug.Log("Unsubscribing");
				if(!bigPhoto.Value){
					theParticipant.SmallPhotoLoaded-= HandleParticipantPhotoLoaded;
				}
				else{
					theParticipant.BigPhotoLoaded-= HandleParticipantPhotoLoaded;
				}
				Debug.Log("Participant Photo loaded");
				profilePic.Value=(Texture)obj;
				Fsm.Event(success);
				
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
				if (fail != null){
					Fsm.Event(fail);
				}
			}
		}
		
	
	}
}
