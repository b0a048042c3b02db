/*
 * Looks up one game by ID in the games list of an onlineGameData component and copies that game's
 * player IDs, in list order, into an FSM array before finishing.
 */
using UnityEngine;
using System;
using System.Collections.Generic; //required to use KeyValuePairs

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Grabs the players from the inventory game data.")]
	public class getPlayersFromGame : ArrayListActions
	{
		[ActionSection("Game Info")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the online data.")]
		[RequiredField]
		[CheckForComponent(typeof(onlineGameData))]
		public FsmOwnerDefault dataBankObject;
		[Tooltip("The game to get.")]
		public FsmString gameID;

		[ActionSection("Output")]
		[Tooltip("The array to store the IDs in.")]
		[UIHint(UIHint.Variable)]
		public FsmArray onlinePlayers;

		public override void Reset()
		{
			dataBankObject = null;
			gameID = null;
			onlinePlayers = null;
		}

		public override void OnEnter()
		{
			int i = 0;

			GameObject go = Fsm.GetOwnerDefaultTarget(dataBankObject);
			onlineGameData ogd = go.GetComponent<onlineGameData>();

			// Find returns the first game whose gameID equals the input. A game with that ID has
			// to exist, because its playerIDs are read straight after.
			onlineGameData.game currentGame = ogd.games.Find(g => g.gameID == gameID.Value);
			// The array is resized to the player count before it is filled, so it ends up with
			// exactly those entries; three players fill Values[0] to Values[2].
			onlinePlayers.Resize(currentGame.playerIDs.Count);

			for(i = 0; i < currentGame.playerIDs.Count; i++)
			{
				onlinePlayers.Values[i] = currentGame.playerIDs[i];
			}



			Finish();
		}

	}
}
