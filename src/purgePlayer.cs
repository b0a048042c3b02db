using UnityEngine;
using HutongGames.PlayMaker;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Purges a player from the game data.")]
    public class purgePlayer : ArrayListActions
    {
        [ActionSection("Game Info")]
        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the request bank.")]
        [RequiredField]
        [CheckForComponent(typeof(requestBank))]
        public FsmOwnerDefault requestBankObject;

        [Tooltip("The request to get the data from.")]
        public FsmString requestID;

        [Tooltip("The player to purge.")]
        public FsmInt playerIndex;

        [ActionSection("Output")]

        [Tooltip("The new data.")]
        public FsmString newData;

        [Tooltip("The recipeient for the next message.")]
        public FsmString recipient;

        public override void Reset()
        {
            // to be safe, let's not reference anything to start
            requestBankObject = null;
            requestID = null;
            playerIndex = null;

            newData = null;
            recipient = null;
        }

        /// <summary>
        /// Removes player playerIndex from the stored data string and picks the next recipient.
        /// Every index below uses the old player count until it is decremented.
        /// </summary>
        public override void OnEnter()
        {
            int i = 0; // index counter...
            GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
            requestBank myRequestBank = requestBankGO.GetComponent<requestBank>();
            requestBank.request myRequest = myRequestBank.requests.Find(g => g.requestID == requestID.Value);

            string thisData = myRequest.data;

            List<string> dataStrings = thisData.Split(',').ToList();

            int myPlayers = Convert.ToInt32(dataStrings[1].Substring(2, 1));

            // The recipient is the player after the removed one, wrapping to player 0. With 4
            // players, index 1 reads dataStrings[4] (player 2) and index 3 reads player 0. The
            // sender's slot holds the "!" field, so the sender is named from the request.
            string next = playerIndex.Value >= myPlayers - 1 ? dataStrings[2] : dataStrings[3 + playerIndex.Value];
            recipient.Value = next.StartsWith("!") ? myRequest.senderID : base64.decodeFull(next);

            // The stone character (index + count) is removed before the start-point character
            // (index), otherwise the first removal would shift the second. With 4 players and
            // index 1, position 5 is removed and then position 1.
            dataStrings[2 + myPlayers] = dataStrings[2 + myPlayers].Remove(playerIndex.Value + myPlayers, 1);
            dataStrings[2 + myPlayers] = dataStrings[2 + myPlayers].Remove(playerIndex.Value, 1);
            // The "!" field holds one tiles-played digit per player after the "!".
            int sent = dataStrings.FindIndex(2, myPlayers, s => s.StartsWith("!"));
            if (sent >= 0) dataStrings[sent] = dataStrings[sent].Remove(playerIndex.Value + 1, 1);
            if (playerIndex.Value >= myPlayers - 1)
            {
                // Removing the last player sets the turn character to '1'.
                dataStrings[1] = "1" + dataStrings[1].Substring(1, 2);
            }
            myPlayers -= 1;
            // The header is rebuilt as its first two characters, the new count and the next
            // player, who is the recipient at its new index.
            dataStrings[1] = dataStrings[1].Substring(0, 2) + myPlayers.ToString() + (playerIndex.Value < myPlayers ? playerIndex.Value : 0).ToString();
            dataStrings.RemoveAt(2 + playerIndex.Value);

            StringBuilder newDataString = new StringBuilder(dataStrings[0]);
            for (i = 1; i < dataStrings.Count; i++)
            {
                newDataString.Append(",");
                newDataString.Append(dataStrings[i]);
            }
            newData.Value = newDataString.ToString();

            // With one player or none left, the data is replaced by DECLINED.
            if (myPlayers <= 1)
                newData.Value = "DECLINED";

            Finish();
        }
    }
}
