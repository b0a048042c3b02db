/*
 * Shows one of three localised concede messages, chosen at random, on a panel's "Label - Message"
 * child and finishes at once.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions {
	
	[ActionCategory("Tordevik")]
	[Tooltip ("Updates the text on the Turn End panel.")]
	public class UpdateConcedeText : FsmStateAction
	{
		[ActionSection ("Required Data")]
		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		public FsmGameObject panelObject;

		public override void Reset() 
		{

			panelObject = null;

		}

		public override void OnEnter()
		{

			GameObject messageTextBox = null;


			int i;
			Transform playerPanelTransform = panelObject.Value.transform;

			Transform child = null;

			string childName = string.Empty;

			// Checks every child, so the last child with this name is the one updated.
			for (i = 0; i < playerPanelTransform.childCount; i++) {
				child = playerPanelTransform.GetChild(i);
				childName = child.name;
				if (childName == "Label - Message") {
					messageTextBox = child.gameObject;
				}
			}

			// A new System.Random is seeded from the clock on each entry.
			System.Random rnd = new System.Random();
			// Next(3) returns 0, 1 or 2, which map to Concede_01, Concede_02 and Concede_03 below.
			int rtn = rnd.Next(3);

			switch (rtn) {
			case 0:
				messageTextBox.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("Concede_01");
				break;
			case 1:
				messageTextBox.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("Concede_02");
				break;
			case 2:
				messageTextBox.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("Concede_03");
				break;
			}
			
			Finish ();
		}
	}
}
