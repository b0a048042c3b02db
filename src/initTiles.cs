/*
 * Places the board tiles of one game, found by ID in the request bank's requests or GIPs list.
 * Entry i of the "Tiles" proxy on the global "Game Manager" object gets the position and rotation
 * stored in gameTiles[i]. That proxy must already hold the matching tile objects in the same
 * order, as getGameData leaves it, with at least as many entries as gameTiles. The proxy is only
 * read here, never cleared.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Initialise the Tiles.")]
    public class initTiles : ArrayListActions
    {
        [ActionSection("Game Info")]
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the request bank.")]
        [RequiredField]
        [CheckForComponent(typeof(requestBank))]
        public FsmOwnerDefault requestBankObject;

        [Tooltip("The game to get.")]
        public FsmString gameID;

        [Tooltip("Is it a GIP?.")]
        public FsmBool GIP;

        public override void Reset()
        {
            // to be safe, let's not reference anything to start
            requestBankObject = null;
            gameID = null;
            GIP = false;
        }

        public override void OnEnter()
        {
            int i = 0; // index counter...
            GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
            requestBank myRequestBank = requestBankGO.GetComponent<requestBank>();
            requestBank.request myRequest = new requestBank.request();

            if (!GIP.Value)
            {
                myRequest = myRequestBank.requests.Find(g => g.gameID == gameID.Value);
            }
            else
            {
                myRequest = myRequestBank.GIPs.Find(g => g.gameID == gameID.Value);
            }
            // A game the list lacks gives an empty request, so the lists are emptied and the
            // action still finishes.
            if (myRequest.gamePlayerIDs == null) myRequest = new requestBank.request(null, null, null, null, null, null);

            // tile game board data...
            SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value, "Tiles");
            for (i = 0; i < myRequest.gameTiles.Count; i++)
            {
                // The cast throws if an entry is not a GameObject, and a null entry fails on the
                // next line.
                GameObject newTile = (GameObject)proxy.arrayList[i];
                Transform thisTile = newTile.transform;
                thisTile.position = myRequest.gameTiles[i].tilePosition;
                // Rotation is set as Euler angles after the position.
                thisTile.eulerAngles = myRequest.gameTiles[i].tileEuler;
            }
            i = 0;

            Finish();
        }
    }
}
