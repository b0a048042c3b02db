/*
 * Decides whether playerObject won a multiplayer game and sends a winner, dead-winner,
 * joint-winner or loser event to eventTarget. It expects the player list named by reference to be
 * sorted with the leader at index 0. It counts how many players match the leader under the current
 * win condition, then compares playerObject with the leader or with the tied players at the top. A
 * mode other than "Multiplayer" sends no event.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("IMPORTANT - Sort Players must be used first!")]
	public class CheckIsWinner : ArrayListActions {

		[ActionSection("Player Data")]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The player to check for.")]
		[RequiredField]
		public FsmGameObject playerObject;

		[ActionSection("Required Data")]
		[Tooltip("The current game mode.")]
		[RequiredField]
		public FsmString gameMode;
		
		[Tooltip("The current win condition.")]
		[RequiredField]
		public FsmString winCondition;

		[RequiredField]
		[Tooltip("The Game Manager.")]
		[CheckForComponent(typeof(PlayMakerArrayListProxy))]
		public FsmOwnerDefault gameObject; //in fact this is the Game Manager.
		
		[Tooltip("The array list with the players in it.")]
		public FsmString reference;
		
		[ActionSection("Events")]
		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;
		
		[UIHint(UIHint.FsmEvent)]
		public FsmEvent winnerEvent;
		
		[UIHint(UIHint.FsmEvent)]
		public FsmEvent deadWinnerEvent;
		
		[UIHint(UIHint.FsmEvent)]
		public FsmEvent jointWinnerEvent;
		
		[UIHint(UIHint.FsmEvent)]
		public FsmEvent loserEvent;


		public override void Reset()
		{
			playerObject = null;
			
			gameMode = null;
			winCondition = null;
			
			gameObject = null;
			reference = null;
			
			winnerEvent = null;
			deadWinnerEvent = null;
			jointWinnerEvent = null;
			loserEvent = null;
			
			eventTarget = null;
		}
		
		public override void OnEnter()
		{
			if(SetUpArrayListProxyPointer(Fsm.GetOwnerDefaultTarget(gameObject), reference.Value)) {
				CheckWinner();
			}

			Finish();
		}
		
		public void CheckWinner() {
			//We assume we're sorted!
			int sameCount = 1;
			int i = 0;
			int playerCount = proxy.arrayList.Count;
			bool isWinning = false;
			
			bool dead = false;
			
			int deadTiles = 0;
			int newTiles = 0;
			
			// The leader is read from index 0, so an empty list throws here. sameCount starts at 1
			// for this leader.
			GameObject player = proxy.arrayList[0] as GameObject;
			bool alive = player.GetComponent<PlayerData>().Alive;
			GameObject oppo = null;
			
			if(gameMode.Value == "Multiplayer") {
				
				//Win?
				switch(winCondition.Value) {
					// For Last, the count is the leader plus every other living player, whether or
					// not the leader is alive.
					case "Last":
						// We skip the first entry since it is the leading player.
						for(i = 1; i < playerCount; i++) {
							oppo = proxy.arrayList[i] as GameObject;
							if(oppo.GetComponent<PlayerData>().Alive) {
								sameCount ++;
							}
						}
						break;
						
					case "Longest":
						for(i = 1; i < playerCount; i++) {
							oppo = proxy.arrayList[i] as GameObject;
							// Lengths tie when they round to the same whole number, so 11.6 and
							// 12.4 both round to 12.
							if(System.Math.Round(oppo.GetComponent<PlayerData>().PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value) == System.Math.Round(player.GetComponent<PlayerData>().PlayerPath.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("Length").Value)) {
								sameCount ++;
							}
						}
						break;
						
					case "Most":
						for(i = 1; i < playerCount; i++) {
							oppo = proxy.arrayList[i] as GameObject;
							if(oppo.GetComponent<PlayerData>().Loops == player.GetComponent<PlayerData>().Loops) {
								sameCount ++;
							}
						}
						break;
				}
				
				// Under Last, a dead leader sends the loser event whatever player is being
				// checked.
				if(winCondition.Value == "Last" && !alive) {
					Fsm.Event(eventTarget, loserEvent);
				} else {
					// A single player at the top.
					if(sameCount == 1) {
						
						//who is it?
						if(player == playerObject.Value) {
							if(alive) {
								Fsm.Event(eventTarget, winnerEvent);
							} else {
								// A dead sole leader still wins outright only with more tiles than
								// every other player. Any player with as many tiles or more makes
								// it a dead winner. A leader with 5 tiles against 3 and 5 gets
								// deadWinnerEvent; against 3 and 4 it gets winnerEvent.
								dead = true;
								deadTiles = player.GetComponent<PlayerData>().Tiles;
								
								for(i = 1; i < playerCount; i++) {
									oppo = proxy.arrayList[i] as GameObject;
									newTiles = oppo.GetComponent<PlayerData>().Tiles;
									if(deadTiles <= newTiles) {
										dead = false;
									}
								}
								if(dead) {
									Fsm.Event(eventTarget, winnerEvent);
								} else {
									Fsm.Event(eventTarget, deadWinnerEvent);
								}
							}
						} else {
							Fsm.Event(eventTarget, loserEvent);
						}
					} else {
						i = 0;
						isWinning = false;
						// Ties are looked for only among the first sameCount entries, so tied
						// players must be sorted to the top for a tied playerObject to be found.
						for(i = 0; i < sameCount; i++) {
							player = proxy.arrayList[i] as GameObject;
							if(player == playerObject.Value) {
								isWinning = true;
							}
						}
						
						if(isWinning) {
							Fsm.Event(eventTarget, jointWinnerEvent);
						} else {
							Fsm.Event(eventTarget, loserEvent);
						}
					}
				}
			}
		}
	}
}
