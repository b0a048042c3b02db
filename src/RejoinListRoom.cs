// +++++++++++++++++++++++++++++++++++++++++++++++++
// PLAYMAKER ACTION

// Custom Action: ReJoinListedRoom   
// Category: Photon
// E.g. Used when returning to a game without Reconnect() or after Reconnect.


// +++++++++++++++++++++++++++++++++++++++++++++++++


using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

    
    /// <summary>
    /// Tries to put the local player back into a named Photon room, using a fixed async random
    /// lobby, and reports the outcome as a bool variable plus one of two events. OnEnter calls the
    /// static RejoinRoomInRightLobby helper, which refuses in offline mode, inside a room, off the
    /// master server, before the client is ready, or with an empty name. Otherwise the helper sends
    /// a rejoin-only join request and returns OpJoinRoom's result.
    /// </summary>
    [ActionCategory("Photon")]
    [Tooltip("Can be used to return to a room after a disconnect and reconnectAfter losing connection, you might be able to return to a room and continue playing,if the client is reconnecting fast enough. Use Reconnect() and this method.Cache the room name you're in and use ReJoin(roomname) to return to a game.Note: To be able to ReJoin any room, you need to use UserIDs!You also need to set RoomOptions.PlayerTtl.Important: Instantiate() and use of RPCs is not yet supported.The ownership rules of PhotonViews prevent a seamless return to a game.Use Custom Properties and RaiseEvent with event caching instead.Common use case: Press the Lock Button on a iOS device and you get disconnected immediately.")]
	public class RejoinListRoom : FsmStateAction
	{
		/// <summary>
		/// Every OnEnter uses this one lobby; direct callers of the static helper may pass any
		/// lobby.
		/// </summary>
		private static readonly TypedLobby automatchLobby = new TypedLobby("automatchLobby", LobbyType.AsyncRandomLobby);


		#region Public Variables

    	[Tooltip("The room Name")]
		public FsmString roomName;
		
		[ActionSection("Result")]		

        [Tooltip("false if there was a problem, like roomname not found. True will attempt rejoin")]
        [UIHint(UIHint.Variable)]
        public FsmBool result;  
		
		[Tooltip("Event to send if the reconnection will be attempted")]
         public FsmEvent willProceed ;
		
		[Tooltip("Event to send if there was a problem, like roomname not found")]
         public FsmEvent willNotProceed ;

		#endregion
		
		
		#region Methods

    	/// <summary>
    	/// OnEnter reads roomName.Value without a null check, so roomName must be assigned before
    	/// the action runs.
    	/// </summary>
    	public override void Reset()
		{
			roomName=null;
			
			result=null;
			
			willProceed=null;
			willNotProceed=null;
		}
	
	
		   public override void OnEnter()
			{
				bool fResult = RejoinRoomInRightLobby(roomName.Value, automatchLobby);			
				
				// IsNone means no variable is bound, so the outcome is then only reported through
				// the events.
				if (!result.IsNone)
				{
					result.Value = fResult;
				}
				
				Fsm.Event(fResult ? willProceed : willNotProceed);
				
				// The action finishes at once and does not wait for the join to complete.
				Finish();
			}
		
		
		public static bool RejoinRoomInRightLobby(string roomName, TypedLobby typeLobby)
		{
			// Checks run in order and the first failing one logs and returns false.
			if (PhotonNetwork.offlineMode || PhotonNetwork.inRoom) { Debug.LogError("RejoinRoomInRightLobby does not work in offline modoe or when already in a room"); return false; }

			if (PhotonNetwork.networkingPeer.Server != ServerConnection.MasterServer || !PhotonNetwork.connectedAndReady) { Debug.LogError("JoinRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster."); return false; }
			

			if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?"); return false; }

			EnterRoomParams enterParams = new EnterRoomParams();
			enterParams.RoomName = roomName;
			// Rejoin-only means the server should only readmit the player into the room, not admit
			// them as a new player.
			enterParams.RejoinOnly = true;

			enterParams.PlayerProperties = PhotonNetwork.player.CustomProperties;
			enterParams.Lobby = typeLobby;

			// A true return only reflects the request call; the room is not yet entered when this
			// returns.
			bool success = PhotonNetwork.networkingPeer.OpJoinRoom(enterParams);
			return success;
		}
		
		#endregion

	}
}
