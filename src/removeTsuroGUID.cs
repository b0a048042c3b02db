using System;
using UnityEngine;
using UnityEngine.UI;




namespace HutongGames.PlayMaker.Actions {
	/// <summary>
	/// Strips a trailing "TSU" tag from a player name and can cut it down to the first word.
	/// </summary>
	[ActionCategory("Tordevik")]
	[Tooltip("Removes the Tsuro GUID if present.")]
	public class removeTsuroGUID : FsmStateAction {
		//Labels the variable we expose to the playmaker editor, and provides a tooltip description
		[UIHint(UIHint.Variable)]
		[Tooltip("The string to reformat.")]
		public FsmString playerName;
		public FsmBool firstNameOnly;

	
		
		//sets the FSM variables to null or default values.
		//this is usually done in order to provide new setup defaults, when
		//the state is changed in the editor
		public override void Reset(){
			playerName = null;
			firstNameOnly = false;
		}
		
		
		//called when the FSM reaches this point after transitioning from a previous state
		public override void OnEnter(){
			string n = playerName.Value;

			// A null or empty name is left unchanged.
			if(n != string.Empty && n != null)
			{
				//check if tsuro
				if(n.EndsWith("TSU") && n.LastIndexOf(" ") >= 0)
				{
					// Drops the last space and everything after it, so "Red Fox xTSU" becomes "Red
					// Fox", and "Red" with firstNameOnly set.
					n = n.Substring(0, n.LastIndexOf(" "));
				}

				if(firstNameOnly.Value && n.IndexOf(" ") >= 0)
				{
					n = n.Substring(0, n.IndexOf(" "));
				}

				playerName.Value = n;
			}
			//notify the FSM that this action is complete
			//(since there is no OnUpdate or OnLateUpdate method defined)
			Finish ();
		}
	}
}
