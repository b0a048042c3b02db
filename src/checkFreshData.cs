/*
 * Parses a comma-separated game string directly, without the request bank, to set FSM flags for
 * the local player. It reads only two things: field 1 (turn character, result character,
 * player-count digit) and the one stone character in field 3 that belongs to the local seat. The
 * outputs are reset on every entry, so a character that no case matches leaves the flags false and
 * the murderer ID empty.
 */
using System;
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Check the fresh data.")]
	public class checkFreshData : ArrayListActions
	{
		[ActionSection("Input")]
		
		[Tooltip("The data to analyse")] 
		public FsmString freshData;
		
		/// <summary>
		/// Zero-based seat of the local player. It is added to the player count to pick that seat's
		/// character from the stone half of field 3.
		/// </summary>
		public FsmInt localPlayerIndex;
		
		[ActionSection("Output")]
		
		[Tooltip("Game complete?")] 
		public FsmInt turn;
		
		[Tooltip("Game complete?")] 
		public FsmBool resultsIn;
		
		[Tooltip("Just blown?")] 
		public FsmBool justBlown;
		
		[Tooltip("Eliminated?")] 
		public FsmBool eliminated;
		
		[Tooltip("The ID of the murderer!")] 
		public FsmString whodunnit;
		
		
		
		public override void Reset()
		{
			freshData = null;
			localPlayerIndex = null;
			turn = null;
			resultsIn = null;
			justBlown = null;
			eliminated = null;
			whodunnit = null;
		}
		
		
		public override void OnEnter()
		{
			int i = 0;
			// Field 1 must hold at least three characters and field 3 must exist. Otherwise
			// Substring or indexing throws before Finish is reached.
			string[] splitData = freshData.Value.Split(',');

			resultsIn.Value = false;
			
			// Last, Longest, Most, LastWin, LongestWin, MostWin
			switch(splitData[1].Substring(1,1))
			{
			case "0":
				break;
			case "1":
				break;
			case "2":
				break;
			case "a":
				resultsIn.Value = true;
				break;
			case "b":
				resultsIn.Value = true;
				break;
			case "c":
				resultsIn.Value = true;
				break;
			}
			
			// The count is a single digit, so it runs from 0 to 9. A non-digit character makes
			// Convert.ToInt32 throw.
			int players = Convert.ToInt32(splitData[1].Substring(2,1));
			
			turn.Value = base64.decodeQuick(
				splitData[1].Substring(0,1)
				);
			
			int playerPosition = localPlayerIndex.Value;
			
			justBlown.Value = false;
			eliminated.Value = false;
			whodunnit.Value = string.Empty;
			
			// read in stone data and deal with player eliminations
			{
				// read in stone data
				if(splitData[3].Substring(playerPosition + players,1) != "X")
				{
					// The first players characters of field 3 are start data, so the stone
					// character for seat p sits at players + p. With 4 players and seat 1, that is
					// character 5.
					switch(splitData[3].Substring(playerPosition + players,1))
					{
						// every scenario covered here:
						//  - stone declined
						//  - eliminated from game
						//  - eliminated from game just now
					case "0":
						break;
					case "1":
						break;
					case "2":
						break;
					case "3":
						break;
					case "4":
						break;
					case "5":
						break;
					case "6":
						break;
					case "7":
						break;
					case "8":
						break;
					case "a":
						// Lower-case a to h mean the local player is out of the game. The matching
						// upper-case letters below also set justBlown.
						eliminated.Value = true;
						break;
					case "b":
						eliminated.Value = true;
						break;
					case "c":
						eliminated.Value = true;
						break;
					case "d":
						eliminated.Value = true;
						break;
					case "e":
						eliminated.Value = true;
						break;
					case "f":
						eliminated.Value = true;
						break;
					case "g":
						eliminated.Value = true;
						break;
					case "h":
						eliminated.Value = true;
						break;
					case "A":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "B":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "C":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "D":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "E":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "F":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "G":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					case "H":
						eliminated.Value = true;
						
						justBlown.Value = true;
						break;
					}
				}
			}
			
			Finish();
		}
	}
}
