/*
 * Moves each tile object to the position and rotation stored in the first request.
 */
using UnityEngine;

 
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Tordevik")]
	[Tooltip("Initialise the Tiles.")]
	public class initNativeTiles : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.FsmGameObject)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		
		public override void Reset()
		{
			requestBankObject = null;
		}
		
		
		public override void OnEnter()
		{
			int i = 0;
			
			GameObject target = Fsm.GetOwnerDefaultTarget(requestBankObject);
			
			requestBank bank = target.GetComponent<requestBank>();
			
			requestBank.request r = new requestBank.request(); 
			r = bank.requests[0];
			
			GameObject go1 = FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value;
			SetUpArrayListProxyPointer(go1,"Tiles");
			for(;i<r.gameTiles.Count;i++)
			{
				// List entry i is paired with request tile i. The Game Manager Tiles list must
				// therefore already be filled in request order, as fakeNativeData and
				// getNativeTileData do, and hold at least as many entries.
				GameObject go = proxy.arrayList[i] as GameObject;
				Transform t = go.transform;
				t.position = r.gameTiles[i].tilePosition;
				t.eulerAngles = r.gameTiles[i].tileEuler;
			}
			i = 0;
			
			Finish();
		}
	}
}
