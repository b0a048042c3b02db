/*
 * Refreshes wait-mode start glows and stones from the first request in the bank. It rebuilds the
 * WM Start Points and WM Stones lists from scratch each time, then outputs the sender ID and turn.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("NATIVE WAIT MODE - Gets updated Stone & Start info.")]
	public class getNativeUpdatedStones : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The Start Glow Container")] 
		public FsmGameObject startGlowObject;
		
		[ActionSection("Output")]
		
		[Tooltip("The sender's ID.")] 
		public FsmString senderID;
		
		[Tooltip("The game's turn.")] 
		public FsmInt gameTurn;
		
		public override void Reset()
		{
			requestBankObject = null;
			startGlowObject = null;
			senderID = null;
			gameTurn = null;
		}
		
		public override void OnEnter()
		{
			int iterator = 0;
			
			GameObject target = Fsm.GetOwnerDefaultTarget(requestBankObject);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			r = bank.requests[0];
			
			// start glows
			Transform t = startGlowObject.Value.transform;
			SetUpArrayListProxyPointer(target,"WM Start Points");
			proxy.arrayList.Clear();
			Debug.Log("Start Points: " + r.gameStartPoints.Count);
			// Entries named declined keep a null slot, and null or empty entries add nothing. Any
			// other name is looked up under startGlowObject and must exist there.
			for(;iterator<r.gameStartPoints.Count;iterator++)
			{
				if(r.gameStartPoints[iterator] == "declined")
				{
					proxy.arrayList.Add(null);
				}
				else
				{
					Debug.Log("Start Point" +  iterator + ": " + r.gameStartPoints[iterator]);
					if(!string.IsNullOrEmpty(r.gameStartPoints[iterator]))
					{
						GameObject go = t.Find(r.gameStartPoints[iterator]).gameObject;
						if(go != t.gameObject)
						{
							proxy.arrayList.Add(go);
						}
						Debug.Log("Added: " + go.name);
					}
				}
			}
			iterator = 0;
			
			// update stones
			Transform t2 = GameObject.Find("Stones").transform;
			SetUpArrayListProxyPointer(target,"WM Stones");
			proxy.arrayList.Clear();
			// Stones follow the same rules, looked up under the scene object named Stones.
			for(;iterator<r.gameStones.Count;iterator++)
			{
				if(r.gameStones[iterator] == "declined")
				{
					proxy.arrayList.Add(null);
				}
				else if(!string.IsNullOrEmpty(r.gameStones[iterator]))
				{
					GameObject go = t2.Find(r.gameStones[iterator]).gameObject;
					if(go != t2.gameObject)
					{
						proxy.arrayList.Add(go);
					}
				}
			}
			iterator = 0;
			
			// game track stuff
			senderID.Value = r.senderID;
			// Both values are copied straight from the stored request.
			gameTurn.Value = r.gameTurn;
			
			Finish();
		}
	}
}
