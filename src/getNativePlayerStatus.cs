/*
 * Refills the named ArrayList proxy on the manager object with the status name of each participant
 * of the current match, in participant order. When check is true, it first copies the proxy's
 * previous contents and then compares old and new lists, firing change if their lengths or any
 * entries differ and noChange otherwise. When check is false, it finishes without sending an
 * event. declinee is cleared on every entry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("Gets the stauts of players and passes it to a string array.")]
	public class getNativePlayerStatus : ArrayListActions
	{
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the turn based data holder.")]
		[RequiredField]
		[CheckForComponent(typeof(NativeTurnbasedData))]
		public FsmOwnerDefault manager;

		[Tooltip("The Array ID?")]
		public FsmString arrayID;

		[Tooltip("Check for Change?")]
		public FsmBool check;

		[Tooltip("The name of the first declinee.")]
		public FsmString declinee;

		[Tooltip("Send the following event if change detected.")]
		public FsmEvent change;

		[Tooltip("Send the following event if no change deteceted.")]
		public FsmEvent noChange;

		//Private
		List<string> currentParticipants = new List<string>();
		/// <summary>
		/// The old and new snapshots live in fields, but they are cleared at the start of each
		/// checked run, so nothing carries over between entries.
		/// </summary>
		List<string> newParticipants = new List<string>();
		int currentCount;
		int newCount;

		public override void Reset()
		{
			manager = null;
			arrayID = null;
			check = false;
			declinee = null;
			change = null;
			noChange = null;
		}
		
		public override void OnEnter()
		{
			int i = 0;

			//Get the native manager:
			GameObject nativeHolder = Fsm.GetOwnerDefaultTarget(manager);
			NativeTurnbasedData nativeManager = nativeHolder.GetComponent<NativeTurnbasedData>();
			UM_TBM_Match currentMatch = nativeManager.currentMatch;

			//Set up the array proxy:
			SetUpArrayListProxyPointer(nativeHolder, arrayID.Value);

			//Clear the declinee.
			declinee.Value = string.Empty;

			if (check.Value)
			{
				//First record the current participant states:
				currentParticipants.Clear();
				newParticipants.Clear();
				currentCount = 0;
				newCount = 0;
				for (; i < proxy.arrayList.Count; i++)
					currentParticipants.Add(proxy.arrayList[i] as string);
				
				// i is reused by the next loop, so it must return to 0 here; when check is false
				// the first loop never ran and i is already 0.
				i = 0;
				currentCount = currentParticipants.Count;
				Debug.Log ("Current Participant Count = " + currentCount);
			}

			//Then update all the participant states:
			proxy.arrayList.Clear();
			Debug.Log ("Checking status for " + currentMatch.Participants.Count + " participants.");
			for (; i < currentMatch.Participants.Count; i++)
			{
				proxy.arrayList.Add(currentMatch.Participants[i].Status.ToString());

				if (check.Value)
					newParticipants.Add(currentMatch.Participants[i].Status.ToString());

				Debug.Log("Player " + i + " Status: " + currentMatch.Participants[i].Status.ToString());
			}

			i = 0;
			if (check.Value)
			{
				newCount = newParticipants.Count;
				// A length mismatch fires change at once and skips the declinee search below, so
				// declinee stays empty in that case.
				if (newCount != currentCount)
					base.Fsm.Event(change);
				
				else
				{
					bool different = false;

					//Pass through participants to identify and differences:
					for (; i < newCount; i++)
					{
						if (currentParticipants[i] != newParticipants[i])
							different = true;
						
						//Check for declines:
						if (newParticipants[i] == "Declined" && declinee.Value == string.Empty)
						{
							declinee.Value = currentMatch.Participants[i].DisplayName;
							Debug.Log("Declinee: " + declinee.Value);
						}
					}

					i = 0;

					if (different)
						base.Fsm.Event(change);
					
					else
						base.Fsm.Event(noChange);
				}
			}
			
			else Finish();
		}
	}
}
