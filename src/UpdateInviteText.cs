/*
 * Fills the invite label with the names of everyone selected except the receiving player. OnEnter
 * points the proxy at the Selected Names list on playerObject. UpdateText then copies the names,
 * removes the receiver by index, fills a localized template chosen by how many names remain, and
 * substitutes the win condition text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Updates the text on the Invite panel.
	/// </summary>

	[ActionCategory("Tordevik")]
	[Tooltip("Updates the text on the Invite panel.")]
	public class UpdateInviteText : ArrayListActions
	{
		[UIHint(UIHint.FsmGameObject)]
		[RequiredField]
		[Tooltip("The obect containing player array.")]
		[ActionSection("Required Data")]
		public FsmGameObject playerObject;

		[UIHint(UIHint.FsmInt)]
		[RequiredField]
		[Tooltip("The index of the player receiving the invite.")]
		public FsmInt playerIndex;

		[UIHint(UIHint.FsmString)]
		[RequiredField]
		[Tooltip("The win condition.")]
		public FsmString winCondition;

		[UIHint(UIHint.FsmGameObject)]
		[RequiredField]
		[Tooltip("The label to be updated.")]
		public FsmGameObject labelObject;

		public override void Reset()
		{
			playerObject = null;
			playerIndex = null;
			winCondition = null;
			labelObject = null;
		}
		
		public override void OnEnter()
		{
			if (SetUpArrayListProxyPointer (playerObject.Value,"Selected Names")) {
				UpdateText ();
			}

			Finish();
		}

		public void UpdateText()
		{
			List<string> tempList = new List<string>();
			string outputLabel = null;

			// Entries are cast with as string, so any non-string entry becomes a null name.
			for(int ticker = 0;ticker < proxy.arrayList.Count;ticker++)
			{
				tempList.Add(proxy.arrayList[ticker] as string);
			}
			
			// playerIndex must be a valid index into the list. Afterwards tempList holds only the
			// other names.
			tempList.RemoveAt(playerIndex.Value);

			// Chooses a template by how many names remain. With none left, outputLabel stays null.
			switch(tempList.Count)
			{
				case 1:
					outputLabel = ScriptLocalization.Get ("Online_Inv_1");
					outputLabel = outputLabel.Replace("XXX",tempList[0]);
				break;

				case 2:
					outputLabel = ScriptLocalization.Get ("Online_Inv_2");
					outputLabel = outputLabel.Replace("XXX",tempList[0]);
					outputLabel = outputLabel.Replace("YYY",tempList[1]);
				break;

				case 3:
					outputLabel = ScriptLocalization.Get ("Online_Inv_3");
					outputLabel = outputLabel.Replace("XXX",tempList[0]);
					outputLabel = outputLabel.Replace("YYY",tempList[1]);
					outputLabel = outputLabel.Replace("ZZZ",tempList[2]);
				break;
			}

			// More than three selected means at least three others, and the middle ones are joined
			// into YYY. For example, A, B, C, D after removal give A for XXX, "B, C" for YYY and D
			// for ZZZ.
			if(proxy.arrayList.Count > 3)
			{
				outputLabel = ScriptLocalization.Get ("Online_Inv_3");
				outputLabel = outputLabel.Replace("XXX",tempList[0]);
				string middleStr = null;

				for(int ticker = 1;ticker < tempList.Count - 1;ticker++)
				{
					if(ticker > 1)
					{
						middleStr += ", ";
					}
				
					middleStr += tempList[ticker];
				}

				outputLabel = outputLabel.Replace("YYY",middleStr);
				outputLabel = outputLabel.Replace("ZZZ",tempList[tempList.Count - 1]);
			}

			string whichWin = "Online_" + winCondition.Value;
			outputLabel = outputLabel.Replace("WWW",ScriptLocalization.Get (whichWin));

			labelObject.Value.GetComponent<UILabel>().text = outputLabel;
		}
	}
}
