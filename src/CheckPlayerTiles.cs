/*
 * Checks whether every qualifying player holds a full hand, and writes the answer to a bool. It
 * binds to a PlayMaker ArrayList proxy that lists player GameObjects. For each player that is
 * alive and at turn 2 or later, it opens that player's own "Tiles" list. A null entry or fewer
 * than three entries clears the result.
 */
using UnityEngine;
using System.Collections;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Returns TRUE if all the alive players have three tiles.")]
	public class CheckPlayerTiles : ArrayListActions
	{
		[ActionSection("Set up")]
		
		[RequiredField]
		[Tooltip("The gameObject with the PlayMaker ArrayList Proxy component")]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault gameObject;
		
		[Tooltip("The ArrayList with the Players in it.")]
		public FsmString reference;
		
		[ActionSection("Return")]
		
		[Tooltip("The bool to store the result in.")]
		public FsmBool result;
		
		public override void Reset()
		{
			gameObject  = null;
			reference = null;
			result = null;
		}

		public override void OnEnter()
		{
			// If the proxy named by reference can't be bound on the target, DoArrayListCheck is
			// skipped and result keeps its previous value.
			if (SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(gameObject), reference.Value))
			{
				DoArrayListCheck();
			}
			
			Finish();
		}

		public void DoArrayListCheck()
		{
			if (!isProxyValid()) 
			{
				return;
			}

			PlayMakerArrayListProxy p;
			int playerCount                  = proxy.arrayList.Count;
			int index                        = 0;
			GameObject playerObject   = null;
			int currentTurn                = 0;
			bool playerAlive                = false;
			// The result starts true and can only be cleared, so an empty list, or one where no
			// player qualifies, gives true.
			result.Value = true;
			
			for (; index < playerCount; index++) 
			{
				// An entry that isn't a GameObject becomes null through the cast, and the
				// GetComponent call that follows then throws.
				playerObject = proxy.arrayList[index] as GameObject;
				playerAlive = playerObject.GetComponent<PlayerData>().Alive;
				currentTurn = playerObject.GetComponent<PlayerData>().CurrentTurn;
				
				// A player below turn 2 is skipped.
				if (playerAlive && currentTurn >= 2)
				{
					p      = GetArrayListProxyPointer(playerObject, "Tiles", true);
				   // Both checks can clear the result on their own. For example, a list of [tileA,
				   // null, tileB] fails the null check, and [tileA, tileB] fails the count check.
				   if (p.arrayList.Contains(null))
				   {
				   	result.Value = false;
				   }
				   if (p.arrayList.Count < 3)
				   {
				   	result.Value = false;
				   }
				}
			}
		}
	}
}
