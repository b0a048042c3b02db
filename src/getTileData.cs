/*
 * Loads one game's board state into scene-side lists. It counts the tiles lying in a fixed corner
 * region of the board, then refills three array-list proxies with the game's last tiles, last
 * placers and all tiles. Tile entries are stored by name and resolved to child objects of the
 * scene's "Tiles" object.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Thunderbox")]
	[Tooltip("WAIT MODE - Gets just the tile data.")]
	public class getTileData : ArrayListActions
	{
		[ActionSection("Game Info")]
		
		[UIHint(UIHint.Variable)]
		[Tooltip("The obect containing the request bank.")]
		[RequiredField]
		[CheckForComponent(typeof(requestBank))]
		public FsmOwnerDefault requestBankObject;
		
		[Tooltip("The game to get.")]
		public FsmString gameID;
		[Tooltip("Are we checking the GIPs?")]
		public FsmBool GIP;
		
		
		
		
		[ActionSection("Output")]
		[Tooltip("The number of tiles on the board.")]
		public FsmInt tilesOnBoard;
		
		
		
		public override void Reset()
		{
			requestBankObject = null;
			gameID = null;
			GIP = false;
			
			
		
		}
		
		
		public override void OnEnter()
		{

            int loop = 0;

            GameObject rBOb = Fsm.GetOwnerDefaultTarget(requestBankObject);
            requestBank rB = rBOb.GetComponent<requestBank>();

            requestBank.request thisRequest = new requestBank.request();

            if (!GIP.Value)
            {
                thisRequest = rB.requests.Find(g => g.gameID == gameID.Value);
            }
            else
            {
                thisRequest = rB.GIPs.Find(g => g.gameID == gameID.Value);
            }

            Transform tileParent = GameObject.Find("Tiles").transform;
            int gotTiles = 0;

            // Only the first 35 entries of gameTiles are counted, so the game must hold at least
            // 35 tiles.
            for (; loop < 35; loop++)
            {
                
                Vector3 tileLoc = thisRequest.gameTiles[loop].tilePosition;

                // A tile counts when x is below 40 and z is below -46: a position of (10, 0, -50)
                // counts, while (45, 0, -50) does not.
                if (tileLoc.x < 40 && tileLoc.z < -46)
                {
                    gotTiles++;
                }
            }

			tilesOnBoard.Value = gotTiles;


            loop = 0;
            
            // SetUpArrayListProxyPointer retargets the shared proxy field, so each Clear and Add
            // below must follow the setup call for the list it fills.
            SetUpArrayListProxyPointer(rBOb, "Last Tiles");
            proxy.arrayList.Clear();

            for (; loop < thisRequest.gameLastTiles.Count; loop++)
            {
                proxy.arrayList.Add(tileParent.Find(thisRequest.gameLastTiles[loop]).gameObject);
            }

            loop = 0;

            SetUpArrayListProxyPointer(rBOb, "Last Placers");
            proxy.arrayList.Clear();
            for (; loop < thisRequest.gameLastPlacers.Count; loop++)
            {
                proxy.arrayList.Add(thisRequest.gameLastPlacers[loop]);

            }

            loop = 0;

            // This list lives on the object held in the global "Game Manager" variable, not on the
            // request bank.
            SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value, "Tiles");
            proxy.arrayList.Clear();

            for (; loop < thisRequest.gameTiles.Count; loop++)
            {
                GameObject tileOb = tileParent.Find(thisRequest.gameTiles[loop].tileName).gameObject;

                proxy.arrayList.Add(tileOb);
            }

            loop = 0;
		
			
			
			Finish();
		}
		
		
	}
}
