/*
 * Copies summary fields of the request at a given position in the request bank's requests list, or
 * in its GIPs list when GIP is set, into FSM outputs. It also builds a profile-picture URL,
 * choosing whose picture by list and by turn.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Grabs basic data from the request bank.")]
    public class getRequestData : FsmStateAction
    {
        [ActionSection("Request Info")]
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the request bank.")]
        [RequiredField]
        [CheckForComponent(typeof(requestBank))]
        public FsmOwnerDefault requestBankObject;

        /// <summary>
        /// Position in the chosen list; an out-of-range value throws.
        /// </summary>
        [Tooltip("The index of the request.")]
        public FsmInt index;

        [Tooltip("Are we checking the GIPs?")]
        public FsmBool GIP;

        [ActionSection("Output")]
        [Tooltip("The Game ID")]
        public FsmString gameID;
        
        [Tooltip("The sender of the request")]
        public FsmString senderID;

        [Tooltip("The URL for the sender's profile image")]
        public FsmString senderPic;

        [Tooltip("The number of players")]
        public FsmInt players;

        [Tooltip("Have I just been Eliminated?")]
        public FsmBool eliminated;

        /// <summary>
        /// Receives the request's elimnated flag, while eliminated receives justBlown.
        /// </summary>
        [Tooltip("Have I just been Eliminated?")]
        public FsmBool dead;

        [Tooltip("Are the results in?")]
        public FsmBool results;


        public override void Reset()
        {
            // to be safe, let's not reference anything to start
            requestBankObject = null;
            index = null;
            GIP = false;

            gameID = null;
            senderID = null;
            senderPic = null;
            players = null;
            eliminated = null;
            results = null;
        }

        public override void OnEnter()
        {
            GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
            requestBank myRequestBank = requestBankGO.GetComponent<requestBank>();
            
            // The index is read once, so both branches use the same entry.
            int i = index.Value;
            if (!GIP.Value)
            {
                // gather outputs
                gameID.Value = myRequestBank.requests[i].gameID;
                senderID.Value = myRequestBank.requests[i].senderID;
                // On turn 0 the picture is of the first entry in gamePlayerIDs rather than of the
                // sender, so that list must hold at least one ID.
                if (myRequestBank.requests[i].gameTurn == 0)
                {
                    senderPic.Value = "https://graph.facebook.com/" + myRequestBank.requests[i].gamePlayerIDs[0] + "/picture?type=square&height=200&width=200";
                }
                else
                {
                    senderPic.Value = "https://graph.facebook.com/" + senderID.Value + "/picture?type=square&height=200&width=200";
                }
                players.Value = myRequestBank.requests[i].gamePlayers;
                // justBlown feeds eliminated and elimnated feeds dead, so the two outputs swap
                // names relative to their sources.
                eliminated.Value = myRequestBank.requests[i].justBlown;
                dead.Value = myRequestBank.requests[i].elimnated;
                results.Value = myRequestBank.requests[i].ended;
            }
            else
            {
                // gather outputs
                gameID.Value = myRequestBank.GIPs[i].gameID;
                senderID.Value = myRequestBank.GIPs[i].senderID;
                // For a GIP the picture shows the player at nextPlayer, which must be a valid
                // index into gamePlayerIDs.
                int j = myRequestBank.GIPs[i].nextPlayer;
                senderPic.Value = "https://graph.facebook.com/" + myRequestBank.GIPs[i].gamePlayerIDs[j] + "/picture?type=square&height=200&width=200";
                players.Value = myRequestBank.GIPs[i].gamePlayers;
                eliminated.Value = myRequestBank.GIPs[i].justBlown;
                dead.Value = myRequestBank.GIPs[i].elimnated;
                results.Value = myRequestBank.GIPs[i].ended;
            }
            Finish();
        }
    }
}
