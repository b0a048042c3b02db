/*
 * Builds a spline name from the deck and slot object names and stores the matching child of
 * parentObject.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Chooses the correct spline for dealing.")]
	[System.Serializable]
	public class DealSplineSelector : FsmStateAction
	{
		
		[ActionSection("Required Data")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The origin deck.")]
		[RequiredField]
		public FsmGameObject deckObject;

		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The target hand slot.")]
		[RequiredField]
		public FsmGameObject slotObject;
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The object holding the splines.")]
		[RequiredField]
		public FsmGameObject parentObject;
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The variable in which to store the result.")]
		[RequiredField]
		public FsmGameObject resultObject;

		public override void Reset()
		{
			deckObject = null;
			slotObject = null;
			parentObject = null;
			resultObject = null;
		}
		
		public override void OnEnter()
		{
			string deck = deckObject.Value.name;
			string slot = slotObject.Value.name;
			
			// This drops the first five characters of the deck name and the first four of the slot
			// name. For example, "Deck A" and "Slot3" give "Deal Spline A 3". A name shorter than
			// its prefix makes Substring throw.
			deck = deck.Substring(5);
			slot = slot.Substring(4);

			System.Text.StringBuilder result = new System.Text.StringBuilder("Deal Spline ");
			result.Append(deck);
			result.Append(" ");
			result.Append(slot);

			string resultString = result.ToString();

			// If Find returns no child with that name, reading .gameObject throws.
			resultObject.Value = parentObject.Value.transform.Find(resultString).gameObject;
			
			this.Finish();
		}
	}
}
