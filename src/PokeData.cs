/*
 * Rewrites a game data string so the "!" field moves to where this player's encoded ID stood, and
 * the sender's encoded ID takes the old place of the "!" field. The result is stored in
 * pokeDataOut.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Converts game data for poking.")]
	public class PokeData : FsmStateAction
	{
		public FsmString myID;
		public FsmString senderID;
		public FsmString waitDataIn;
		
		public FsmString pokeDataOut;
		
		
		public override void Reset()
		{
			myID = null;
			senderID = null;
			waitDataIn = null;
			
			pokeDataOut = null;
		}
		
		public override void OnEnter()
		{
			string target = base64.encodeFull(myID.Value);
			// The "!" field holds up to 8 characters after the "!", so the next 10 characters
			// always reach its closing comma.
			string change = waitDataIn.Value.Substring(waitDataIn.Value.IndexOf("!"), 10);
			
			// The field is cut at its first comma. With no comma in those ten characters, IndexOf
			// gives -1 and Substring throws.
			change = change.Substring(0, change.IndexOf(","));

			// The placeholder holds the old "!" position while the ID is swapped, so that swap
			// cannot touch the sender ID. Each Replace changes every occurrence, not just the
			// first.
			string data = waitDataIn.Value.Replace(change, "PPP");
			data = data.Replace(target, change);
			data = data.Replace("PPP", base64.encodeFull(senderID.Value));

			pokeDataOut.Value = data;

			Finish();
		} 
	}
}
