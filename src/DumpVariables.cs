/*
 * Writes a text report of one FSM's string, int and bool variables into debugString, for
 * debugging. The FSM is found by name on the given object. Each section has a heading followed by
 * "name = value" lines, and every line ends in "<br>". Variables of other types are left out.
 */
using System.Text;

namespace HutongGames.PlayMaker.Actions
{
	using UnityEngine;
	using HutongGames.PlayMaker;
	
	[ActionCategory("Tordevik")]
	[Tooltip("Dump FSM Variables to a string fro debugging.")]
	[System.Serializable]
	public class DumpVariables : FsmStateAction
	{
		
		[ActionSection("Data")]
		
		[RequiredField(),UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the FSM.")]
		public FsmOwnerDefault mainObject;
		
		[RequiredField(),UIHint(UIHint.FsmString)]
		[Tooltip("The name of the FSM.")]
		public FsmString mainName;
		
		[ActionSection("Output")]
		
		[UIHint(UIHint.FsmString)]
		[Tooltip("The string in which to dump all the variable data.")]
		public FsmString debugString;
		
		public override void Reset()
		{
			mainObject  = null;
			mainName = null;
			debugString = null;
		}
		
		public override void OnEnter()
		{
			// If no FSM is returned for this name, the first FsmVariables access below throws.
			GameObject go = Fsm.GetOwnerDefaultTarget(mainObject);
			PlayMakerFSM fsm = ActionHelpers.GetGameObjectFsm(go, mainName.Value);


			// The report opens with the FSM name as its title. A typical start is "Main
			// Variables<br>----------------<br>STRINGS<br>label = Start<br>".
			System.Text.StringBuilder result = new System.Text.StringBuilder(mainName.Value);
			result.Append(" Variables");
			result.Append("<br>");
			result.Append("----------------");
			result.Append("<br>");

			int varCount = 0;
			// Each section reads its own count, so a type with no variables still prints its
			// heading with nothing under it.
			int varCountMax = fsm.FsmVariables.StringVariables.Length;

			result.Append("STRINGS");
			result.Append("<br>");
			while (varCount < varCountMax)
			{
				result.Append(fsm.FsmVariables.StringVariables[varCount].Name);
				result.Append(" = ");
				// A null string value appends nothing, so that line reads "name = ".
				result.Append(fsm.FsmVariables.StringVariables[varCount].Value);
				result.Append("<br>");
				varCount++;
			}

			varCount = 0;
			varCountMax = fsm.FsmVariables.IntVariables.Length;

			result.Append("INTEGERS");
			result.Append("<br>");
			while (varCount < varCountMax)
			{
				result.Append(fsm.FsmVariables.IntVariables[varCount].Name);
				result.Append(" = ");
				// Ints and bools go through ToString, so a bool shows as "True" or "False".
				result.Append(fsm.FsmVariables.IntVariables[varCount].Value.ToString());
				result.Append("<br>");
				varCount++;
			}

			varCount = 0;
			varCountMax = fsm.FsmVariables.BoolVariables.Length;

			result.Append("BOOLEANS");
			result.Append("<br>");
			while (varCount < varCountMax)
			{
				result.Append(fsm.FsmVariables.BoolVariables[varCount].Name);
				result.Append(" = ");
				result.Append(fsm.FsmVariables.BoolVariables[varCount].Value.ToString());
				result.Append("<br>");
				varCount++;
			}

			result.Append("----------------");
			result.Append("<br>");

			debugString.Value = result.ToString();

			Finish();
		}
	}
}
