/*
 * Finds a game by ID in the request bank (requests, or GIPs when GIP is set) and fills the "Tiles"
 * proxy on playerObject with the scene tiles that game gives one player. Tiles are matched by
 * owner number and can optionally be hidden along with their shadows. The list is then padded with
 * nulls to at least three entries.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Initialise the Player's Hand.")]
    public class initHand : ArrayListActions
    {
        [ActionSection("Game Info")]
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the request bank.")]
        [RequiredField]
        [CheckForComponent(typeof(requestBank))]
        public FsmOwnerDefault requestBankObject;

        [Tooltip("The game to get.")]
        public FsmString gameID;

        [Tooltip("Is it a GIP?")]
        public FsmBool GIP;

        [Tooltip("The player to initialise.")]
        public FsmGameObject playerObject;

        /// <summary>
        /// Zero-based; each tile's owner is matched against this value plus one.
        /// </summary>
        [Tooltip("The corresponding player index.")]
        public FsmInt playerIndex;

        /// <summary>
        /// When true, each matched tile's renderer and shadows are turned off.
        /// </summary>
        [Tooltip("Hide the tile meshes?.")]
        public FsmBool hideMesh;

        public override void Reset()
        {
            // to be safe, let's not reference anything to start
            requestBankObject = null;
            gameID = null;
            GIP = false;
            playerObject = null;
            playerIndex = null;
            hideMesh = false;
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

            // tiles data for hand...
            Transform theTiles = GameObject.Find("Tiles").transform;
            // The proxy belongs to the player object, not the request bank, and is cleared so each
            // call rebuilds the hand.
            SetUpArrayListProxyPointer(playerObject.Value, "Tiles");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gameTiles.Count; i++)
            {
                int thisPlayer = myRequest.gameTiles[i].tileOwner;
                // Owners are one-based: playerIndex 0 takes tiles whose tileOwner is 1, and an
                // owner of 0 matches no player.
                if (thisPlayer == playerIndex.Value + 1)
                {
                    GameObject newTile = theTiles.Find(myRequest.gameTiles[i].tileName).gameObject;
                    proxy.arrayList.Add(newTile);
                    if (hideMesh.Value)
                    {
                        // Each matched tile must carry a MeshRenderer, or the next line throws.
                        MeshRenderer tMesh = newTile.GetComponent<MeshRenderer>();
                        tMesh.enabled = false;
                        tMesh.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    }
                }
            }
            i = 0;

            // Pads the hand to at least three slots; one matched tile gets two nulls appended, and
            // more than three tiles are kept as they are.
            while (proxy.arrayList.Count < 3)
                proxy.arrayList.Add(null);

            Finish();
        }
    }
}
