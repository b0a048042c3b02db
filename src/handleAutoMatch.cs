using UnityEngine;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Loads the match from Google Play and adds its free auto-match slots to the player count,
	/// giving each unfilled slot placeholder details.
	/// </summary>
	[ActionCategory("Thunderbox")]
	[Tooltip("NATIVE - Handles games that are waiting for players.")]
	public class handleAutoMatch : ArrayListActions
	{
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[ActionSection("Events")]
		
		[Tooltip("Send the following event on succes.")]
		public FsmEvent success;

		[Tooltip("Send the following event on failure.")]
		public FsmEvent fail;

		//Private:
		NativeTurnbasedData nativeData;
		
		public override void Reset()
		{
			manager = null;
			success = null;
			fail = null;
		}
		
		public override void OnEnter()
		{
			//Get the native manager:
			Debug.Log ("AUTOMATCH!");
			GameObject nativeHolder = Fsm.GetOwnerDefaultTarget(manager);
			// Kept in a field because the result arrives later in HandleActionMatchDataLoaded.
			nativeData = nativeHolder.GetComponent<NativeTurnbasedData>();

			//Send an update to native to get the number of slots remaining:
			GooglePlayTBM.ActionMatchDataLoaded += HandleActionMatchDataLoaded;
			// The handler is attached before the request is made. The action ends through success
			// or fail, never Finish.
			GooglePlayTBM.Instance.LoadMatchInfo(nativeData.gameID);
		}

		public override void OnExit()
		{
			GooglePlayTBM.ActionMatchDataLoaded -= HandleActionMatchDataLoaded;
		}

		public void HandleActionMatchDataLoaded(GP_TBM_LoadMatchResult res) {
			// Detached so later match loads do not run this action's handler again.
			GooglePlayTBM.ActionMatchDataLoaded -= HandleActionMatchDataLoaded;
			if(res.IsSucceeded) {
				Debug.Log ("Google Play Match Data Received.");

				//Get the number of free auto slots remaining and update PC:
				int slotsRemain = res.Match.AvailableAutoMatchSlots;
				// players grows by the free slots. For example, 2 joined plus 2 free gives 4.
				// playerID and playerName must each hold at least that many entries.
				Debug.Log("Free Auto Slots = " + slotsRemain);

				//Now update the players from free autos:
				nativeData.players = nativeData.players + slotsRemain;

				//Fill remainder of player ID and name with placeholders:
				for(int i = 0; i < nativeData.players; i++) {
					// Only null or empty entries get placeholders. Slots already filled keep their
					// real ID and name.
					if (nativeData.playerID[i] == null || nativeData.playerID[i] == string.Empty)
						nativeData.playerID[i] = "automatch";
					if (nativeData.playerName[i] == null || nativeData.playerName[i] == string.Empty)
						nativeData.playerName[i] = ScriptLocalization.Get ("tbm_opponent");

					Debug.Log ("Player ID " + i + " = " + nativeData.playerID[i]);
					Debug.Log ("Player Name " + i + " = " + nativeData.playerName[i]);
				}

				//Return success:
				base.Fsm.Event(success);
			}
			else {
				Debug.Log("Google Play Match Data Error.");
				base.Fsm.Event(fail);
			}
		}
	}
}
