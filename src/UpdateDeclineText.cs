/*
 * Builds the localised "declined" sentence for an invite and writes it to a label. It reads two
 * array-list proxies on the manager object through the inherited proxy pointer: "Selected Names"
 * for display names and "Declinees" for indexes into those names. The names are copied first,
 * because repointing the proxy replaces the list that proxy refers to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Tordevik")]
	[Tooltip ("Updates the text on the Invite panel.")]
	public class UpdateDeclineText : ArrayListActions
	{
		[ActionSection ("Required Data")]
		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The Multiplayer Manager.")]
		public FsmGameObject managerObject;

		[RequiredField]
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The label to be updated.")]
		public FsmGameObject labelObject;

		public override void Reset() 
		{

			managerObject = null;
			labelObject = null;

		}

		public override void OnEnter()
		{

			// UpdateText only runs if the "Selected Names" list is found.
			if (SetUpArrayListProxyPointer(managerObject.Value, "Selected Names")) {
				UpdateText();
			}


			Finish ();
		}


		public void UpdateText() {

			List<string> names = new List<string>();

			int i;
			for (i = 0; i < proxy.arrayList.Count; i++) {
				// This copy keeps the names once the proxy is repointed to the declinee list
				// below.
				names.Add(proxy.arrayList[i] as string);
			}



			string replaceText = null;

			SetUpArrayListProxyPointer(managerObject.Value, "Declinees");



			// Each declinee entry is an index into names, converted with Convert.ToInt32.
			if (proxy.arrayList.Count == 1) {
				replaceText = Localization.Get("Online_Declined_1");
				replaceText = replaceText.Replace("XXX", names[Convert.ToInt32(proxy.arrayList[0])]);
			}

			if (proxy.arrayList.Count == 2) {
				replaceText = Localization.Get("Online_Declined_2");
				replaceText = replaceText.Replace("XXX", names[Convert.ToInt32(proxy.arrayList[0])]);
				replaceText = replaceText.Replace("YYY", names[Convert.ToInt32(proxy.arrayList[1])]);
			}

			// Three or more declinees reuse the two-name template. All names but the last are
			// joined into XXX, and the last fills YYY. For indexes [0,2,3] over names A,B,C,D, XXX
			// becomes "A[-],[0082b3] C" and YYY becomes "D".
			if (proxy.arrayList.Count > 2) {
				
				replaceText = Localization.Get("Online_Declined_2");
				
				string first = names[Convert.ToInt32(proxy.arrayList[0])];
				
				for (i = 1; i < proxy.arrayList.Count - 1; i++) {
					first += "[-],[0082b3] ";
					first += names[Convert.ToInt32(proxy.arrayList[i])];
				}
				
				replaceText = replaceText.Replace("XXX", first);
				replaceText = replaceText.Replace("YYY", names[Convert.ToInt32(proxy.arrayList[proxy.arrayList.Count - 1])]);
			}


			// With no declinees, replaceText is still null when it is assigned here.
			labelObject.Value.GetComponent<UILabel>().text = replaceText;
			
		}

	}
}
