/*
 * Refreshes one game's start points and stones for display. Names stored on the request are
 * resolved to scene objects and written into the "WM Start Points" and "WM Stones" array-list
 * proxies on the bank object, then the sender ID and turn are copied out. Start points resolve
 * under the startGlowObject container, and stones resolve under the scene object named "Stones".
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("WAIT MODE - Gets updated Stone & Start info.")]
	public class getUpdatedStones : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The Start Glow Container")]
        public FsmGameObject startGlowObject;

		
		[Tooltip("The game to get.")]
		public FsmString gameID;
		[Tooltip("Are we checking the GIPs?")]
		public FsmBool GIP;
		
		
		
		
		[ActionSection("Output")]
		[Tooltip("The sender's ID.")]
		public FsmString senderID;
		
		[Tooltip("The game's turn.")]
		public FsmInt gameTurn;
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			startGlowObject = null;
			gameID = null;
			GIP = false;
			
			
			senderID = null;
			gameTurn = null;
		
		}
		
		
		public override void OnEnter()
		{
			int loop = 0;
			
			GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
			requestBank rB = rBOb.GetComponent<requestBank>();
			
			requestBank.request thisRequest = new requestBank.request();
			
			if(!GIP.Value){
			thisRequest = rB.requests.Find (g => g.gameID == gameID.Value);
			}
			else
			{
				thisRequest = rB.GIPs.Find (g => g.gameID == gameID.Value);
			}
			
			Transform startGlowHolder = startGlowObject.Value.transform;
			
			SetUpArrayListProxyPointer(rBOb, "WM Start Points");
			proxy.arrayList.Clear();
			
			for(; loop<thisRequest.gameStartPoints.Count; loop++)
			{
				
                // A "declined" entry adds a null, so the list still holds a slot for it; an empty
                // or null entry adds nothing, which makes the list shorter than the stored one.
                if (thisRequest.gameStartPoints[loop] == "declined")
                {
                    proxy.arrayList.Add(null);
                }
                else if (!string.IsNullOrEmpty(thisRequest.gameStartPoints[loop]))
                {
                    GameObject startOb = startGlowHolder.Find(thisRequest.gameStartPoints[loop]).gameObject;

                    // A found object equal to the container itself is not added, so only child
                    // objects enter the list.
                    if (startOb != startGlowHolder.gameObject)
                    {
                        proxy.arrayList.Add(startOb);

                    }
                }

			}
			
			
			loop = 0;
			// The shared proxy is pointed at the stones list before it is cleared, so the
			// start-point list filled above is left as it is.
			Transform stoneParent = GameObject.Find("Stones").transform;
			SetUpArrayListProxyPointer(rBOb, "WM Stones");
			proxy.arrayList.Clear();
			
			for(; loop<thisRequest.gameStones.Count; loop++)
			{
				
                if (thisRequest.gameStones[loop] == "declined")
                {
                    proxy.arrayList.Add(null);
                }
                else if (!string.IsNullOrEmpty(thisRequest.gameStones[loop]))
                {
                    GameObject stoneOb = stoneParent.Find(thisRequest.gameStones[loop]).gameObject;

                    if (stoneOb != stoneParent.gameObject)
                    {
                        proxy.arrayList.Add(stoneOb);

                    }
                }

			}

			// The sender and turn are copied last and do not depend on the lookups above.
			senderID.Value = thisRequest.senderID;
			gameTurn.Value = thisRequest.gameTurn;
			
			Finish();
		}
		
		
	}
}
