/*
 * Looks up one game by ID in the request bank, from its requests list or, when GIP is set, its
 * GIPs list, and publishes it to the state machine. Scalar fields go straight to FSM outputs, and
 * list fields are copied into ArrayList proxies: most sit on the request-bank object, and the
 * "Tiles" proxy sits on the global "Game Manager" object. Names stored for start points, stones
 * and tiles are resolved to scene objects under startParent, the "Stones" object and the "Tiles"
 * object. Each block re-points the shared inherited proxy and clears it before refilling, so no
 * block may be moved between another block's pointer call and its loop.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Grabs full game data from the request bank.")]
    public class getGameData : ArrayListActions
    {
        [ActionSection("Game Info")]
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the request bank.")]
        [RequiredField]
        [CheckForComponent(typeof(requestBank))]
        public FsmOwnerDefault requestBankObject;

        /// <summary>
        /// Compared with each entry's gameID; the first match wins.
        /// </summary>
        [Tooltip("The game to get.")]
        public FsmString gameID;

        /// <summary>
        /// When true, the GIPs list is searched instead of requests.
        /// </summary>
        [Tooltip("Are we checking the GIPs?")]
        public FsmBool GIP;

        /// <summary>
        /// Start-point names are looked up among this object's children, so it must be set before
        /// the action runs.
        /// </summary>
        [Tooltip("The object holding the Start Glows")]
        public FsmGameObject startParent;

        [ActionSection("Output")]

        [Tooltip("The ID of the request")]
        public FsmString requestID;

        [Tooltip("The sender of the request")]
        public FsmString senderID;

        [Tooltip("The name of the sender")]
        public FsmString senderName;

        [Tooltip("The URL for the sender's profile image")]
        public FsmString senderPic;

        /// <summary>
        /// Receives the request's gameWin text, not the sender.
        /// </summary>
        [Tooltip("The sender of the request")]
        public FsmString gameWin;

        /// <summary>
        /// Receives the request's player count.
        /// </summary>
        [Tooltip("The sender of the request")]
        public FsmInt gamePlayers;

        /// <summary>
        /// Receives the request's gameTurn value.
        /// </summary>
        [Tooltip("The sender of the request")]
        public FsmInt gameTurn;

        /// <summary>
        /// Filled from the request's nextPlayer.
        /// </summary>
        [Tooltip("The index of the player whose turn it is")]
        public FsmInt currentPlayerIndex;

        public override void Reset()
        {
            // to be safe, let's not reference anything to start
            requestBankObject = null;
            gameID = null;
            // Relies on the implicit conversion from bool to FsmBool.
            GIP = false;
            startParent = null;

            requestID = null;
            senderID = null;
            senderName = null;
            senderPic = null;
            gameWin = null;
            gamePlayers = null;
            gameTurn = null;
            currentPlayerIndex = null;            
        }

        public override void OnEnter()
        {
            int i = 0; // index counter...
            GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
            requestBank myRequestBank = requestBankGO.GetComponent<requestBank>();
            // Only a placeholder; one of the two Find calls below always replaces it.
            requestBank.request myRequest = new requestBank.request();

            if (!GIP.Value)
            {
                // Find returns the type's default value, with no lists, when no entry has this
                // gameID.
                myRequest = myRequestBank.requests.Find(g => g.gameID == gameID.Value);
            }
            else
            {
                myRequest = myRequestBank.GIPs.Find(g => g.gameID == gameID.Value);
            }
            // A game the list lacks gives an empty request, so the lists are emptied and the
            // action still finishes.
            if (myRequest.gamePlayerIDs == null) myRequest = new requestBank.request(null, null, null, null, null, null);

            requestID.Value = myRequest.requestID;
            senderID.Value = myRequest.senderID;
            senderName.Value = myRequest.senderName;
            // The picture URL is built from the ID just copied, asking the Graph API for a 200 by
            // 200 square image.
            senderPic.Value = "https://graph.facebook.com/" + senderID.Value + "/picture?type=square&height=200&width=200";
            gameWin.Value = myRequest.gameWin;
            gamePlayers.Value = myRequest.gamePlayers;
            gameTurn.Value = myRequest.gameTurn;
            currentPlayerIndex.Value = myRequest.nextPlayer;

            // player IDs...
            SetUpArrayListProxyPointer(requestBankGO, "Selected IDs");
            // Clearing first keeps entries from an earlier game out of the list.
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gamePlayerIDs.Count; i++)
                proxy.arrayList.Add(myRequest.gamePlayerIDs[i]);
            i = 0;

            // player start points...
            Transform thisStarts = startParent.Value.transform;
            SetUpArrayListProxyPointer(requestBankGO, "Start Points");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gameStartPoints.Count; i++)
            {
                // A "declined" seat keeps a null entry, while a null or empty name adds nothing,
                // so the list has one entry per seat only when no name is empty.
                if (myRequest.gameStartPoints[i] == "declined")
                {
                    proxy.arrayList.Add(null);
                }
                else if (!string.IsNullOrEmpty(myRequest.gameStartPoints[i]))
                {
                    // A seat with no start point yet is skipped; any other name must exist as a
                    // child of startParent, because Transform.Find returns null otherwise.
                    GameObject newStart = thisStarts.Find(myRequest.gameStartPoints[i]).gameObject;
                    // Only objects other than startParent itself are added.
                    if (newStart != thisStarts.gameObject)
                        proxy.arrayList.Add(newStart);
                }
            }
            // The next lookup needs an active scene object named "Stones"; GameObject.Find returns
            // null otherwise and the transform access throws.
            i = 0;

            // player stones...
            Transform theStones = GameObject.Find("Stones").transform;
            SetUpArrayListProxyPointer(requestBankGO, "Stones");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gameStones.Count; i++)
            {
                // Same rules as start points: "declined" adds null, an empty name adds nothing,
                // and any other name must be a child of "Stones".
                if (myRequest.gameStones[i] == "declined")
                {
                    proxy.arrayList.Add(null);
                }
                else if (!string.IsNullOrEmpty(myRequest.gameStones[i]))
                {
                    GameObject newStone = theStones.Find(myRequest.gameStones[i]).gameObject;
                    if (newStone != theStones.gameObject)
                        proxy.arrayList.Add(newStone);
                }
            }
            i = 0;

            // player tiles played...
            SetUpArrayListProxyPointer(requestBankGO, "Tiles Placed");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gameTilesPlayed.Count; i++)
                proxy.arrayList.Add(myRequest.gameTilesPlayed[i]);
            i = 0;

            // tile game board data...
            Transform theTiles = GameObject.Find("Tiles").transform;
            // This proxy sits on the global "Game Manager" object rather than the request bank.
            // Its order matches gameTiles, which initTiles depends on when it positions entry i
            // from gameTiles[i].
            SetUpArrayListProxyPointer(FsmVariables.GlobalVariables.FindFsmGameObject("Game Manager").Value, "Tiles");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gameTiles.Count; i++)
            {
                // Every tile name must exist under "Tiles"; no null check guards the lookup.
                GameObject newTile = theTiles.Find(myRequest.gameTiles[i].tileName).gameObject;
                proxy.arrayList.Add(newTile);
            }
            i = 0;

            // last placed tiles...
            SetUpArrayListProxyPointer(requestBankGO, "Last Tiles");
            proxy.arrayList.Clear();
            // Last-tile names are resolved under the same "Tiles" object, with no null check.
            for (i = 0; i < myRequest.gameLastTiles.Count; i++)
                proxy.arrayList.Add(theTiles.Find(myRequest.gameLastTiles[i]).gameObject);
            i = 0;

            // last placed players...
            SetUpArrayListProxyPointer(requestBankGO, "Last Placers");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.gameLastPlacers.Count; i++)
                proxy.arrayList.Add(myRequest.gameLastPlacers[i]);
            i = 0;

            // split instructions...
            SetUpArrayListProxyPointer(requestBankGO, "Splits");
            proxy.arrayList.Clear();
            for (i = 0; i < myRequest.splits.Count; i++)
                proxy.arrayList.Add(myRequest.splits[i]);
            i = 0;

            Finish();
        }
    }
}
