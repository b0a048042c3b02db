/*
 * Shows one of three localised messages, chosen at random, on the given panel's child named "Label
 * - Message", then finishes.
 */
using UnityEngine;
using I2.Loc;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Updates the text on the Retire panel.")]
	public class UpdateRetireText : FsmStateAction
	{
		[ActionSection("Required Data")]

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The panel to be updated.")]
		[RequiredField]
		public FsmGameObject panelObject;

		public override void Reset()
		{
			panelObject = null;
		}

		public override void OnEnter()
		{
			GameObject labelMessage = null;
			
			// Set default parameters for searching.
			int i = 0;
			Transform panelTransform = panelObject.Value.transform;
			Transform childTransform = null;
			string childName = string.Empty;
			// If several children share that name, the last one is used; the label must exist.
			for (i = 0; i < panelTransform.childCount; i++) 
			{
				childTransform = panelTransform.GetChild (i);
				childName = childTransform.name;

				if (childName == "Label - Message") 
				{
					labelMessage = childTransform.gameObject; 
				}
			}

			// Next(3) returns 0, 1 or 2, so one of the three cases always runs.
			System.Random rnd = new System.Random();
			int rndRoll = rnd.Next(3);

			switch (rndRoll)
			{
			case 0:
				labelMessage.GetComponent<UILabel>().text = ScriptLocalization.Get("Retire_01");
				break;
			case 1:
				labelMessage.GetComponent<UILabel>().text = ScriptLocalization.Get("Retire_02");
				break;
			case 2:
				labelMessage.GetComponent<UILabel>().text = ScriptLocalization.Get("Retire_03");
				break;
			}

			Finish();
		}
	}
}
