/*
 * Builds a request from the fake values entered in the inspector, parses its comma-separated game
 * data into the request's lists and adds it to the request bank's requests list. The list is then
 * sorted newest first, both list counts are written out and the success event is sent.
 * parseRequest handles the request fields and the bank update. buildGameData decodes the data
 * string; it uses boardEnd and the Board Offset and Grid Size globals for tile positions, and myID
 * to find the local player.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("DEBUG - Use this to inject fake debug data.")]
    public class injectFakeAppRequest : FsmStateAction
    {
        /// <summary>
        /// No component check is declared on this field, yet parseRequest needs a requestBank on
        /// the resolved object.
        /// </summary>
        [ActionSection("SETTINGS")]

        [RequiredField]
        [Tooltip("This should be the Online Multiplayer Manager")]
        public FsmOwnerDefault requestBankObject;

        /// <summary>
        /// Only its x and z are read; they anchor the board grid in buildGameData.
        /// </summary>
        [Tooltip("The Final Game Board Position, for tile placement")]
        public FsmVector3 boardEnd;

        /// <summary>
        /// Compared with each decoded player ID to find the local player's seat, which decides the
        /// elimnated and justBlown flags.
        /// </summary>
        [Tooltip("The Owners ID for GIP processing.")]
        public FsmString myID;

        [ActionSection("FAKE DATA")]
        public FsmString fakeReqID;

        public FsmString fakeCreationTime;

        public FsmString fakeFromID;

        public FsmString fakeFromName;

        public FsmString fakeMessage;

        /// <summary>
        /// Comma-separated fields, in this order: field 0 is the game ID and field 1 a header of at
        /// least four characters. Then come one field per player, a start-and-stone field, a
        /// 108-character tile field, and optional last-placement and split fields.
        /// </summary>
        public FsmString fakeGameData;
        

        /// <summary>
        /// Both counts are written after the new request is added.
        /// </summary>
        [ActionSection("OUTPUTS")]

        public FsmInt requestCount;

        public FsmInt GIPCount;

        [ActionSection("EVENTS")]
        [RequiredField]
        public FsmEvent success;

        [RequiredField]
        public FsmEvent theSame;

        [RequiredField]
        public FsmEvent failed;

        // Despite the attribute name UIHint, you can use a string to display instructions. Keep in mind that actions are reusable, so keep instructions fairly generic.
        [UIHint(UIHint.Description)]
        public string des1 = "Use this only when user is Logged-In successfully";

        public override void Reset()
        {
            // to be safe, let's not reference anything to start
            requestBankObject = null;
            boardEnd = null;
            myID = null;
            requestCount = null;
            GIPCount = null;

            fakeReqID = "24601";
            // Must follow the layout that parseRequest slices: at least 19 characters, with year,
            // month, day, hour, minute and second at fixed offsets.
            fakeCreationTime = "2025-09-13T22:20:44+0000";
            fakeFromID = null;
            fakeFromName = null;
            fakeMessage = "Game injected as debug operation.";
            fakeGameData = null;

            success = null;
            theSame = null;
            failed = null;
        }

        public override void OnEnter()
        {
            parseRequest();
        }

        void parseRequest()
        {
            GameObject requestBankGO = Fsm.GetOwnerDefaultTarget(requestBankObject);
            requestBank myRequestBank = requestBankGO.GetComponent<requestBank>();

            string requestID = fakeReqID.Value;

            string creationString = fakeCreationTime.Value;
            // Takes characters 0–3, 5–6, 8–9, 11–12, 14–15 and 17–18, dropping separators and any
            // time-zone suffix. The result is a fixed 14-digit string, so string comparison in
            // sortRequests orders requests by time.
            StringBuilder createSB = new StringBuilder(creationString.Substring(0,4));
            createSB.Append(creationString.Substring(5, 2));
            createSB.Append(creationString.Substring(8, 2));
            createSB.Append(creationString.Substring(11, 2));
            createSB.Append(creationString.Substring(14, 2));
            createSB.Append(creationString.Substring(17, 2));
            string creationTime = createSB.ToString();

            string fromID = fakeFromID.Value;
            string fromName = fakeFromName.Value;
            string theMessage = fakeMessage.Value;

            string gameData = fakeGameData.Value;

            Debug.Log("Tsuro: Storing Req. ID: " + requestID);
            // create a new request.
            requestBank.request newRequest = new requestBank.request(requestID, creationTime, fromID, fromName, theMessage, gameData);
            // Assigned back because buildGameData sets fields on its parameter and returns it.
            newRequest = buildGameData(newRequest);
            myRequestBank.requests.Add(newRequest);
            // Sorted after every add, so the newest entries come first.
            sortRequests(myRequestBank.requests);


            requestCount.Value = myRequestBank.requests.Count();
            GIPCount.Value = myRequestBank.GIPs.Count();

            if (success != null)
                Fsm.Event(success);

        }

        /// <summary>
        /// Decodes request.data in order: header, per-player fields, start points and stones, the
        /// 36 board tiles, last placements and splits. A missing required field or a too-short
        /// field throws, since only the two trailing fields have length checks.
        /// </summary>
        requestBank.request buildGameData(requestBank.request request)
        {
            int i = 0;
            int j = 0;

            float boardEndX = boardEnd.Value.x;
            float boardEndZ = boardEnd.Value.z;
            // Read by name from the global FSM variables; only x and z of the offset are used.
            float offsetX = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.x;
            float offsetZ = FsmVariables.GlobalVariables.FindFsmVector3("Board Offset").Value.z;
            float gridSize = FsmVariables.GlobalVariables.FindFsmFloat("Grid Size").Value;

            string[] dataStrings = request.data.Split(',');

            request.gameID = dataStrings[0];
            // The turn comes from the header's first character, via base64.decodeQuick.
            request.gameTurn = base64.decodeQuick(dataStrings[1].Substring(0, 1));

            // Second header character: 0, 1 and 2 pick the win mode, while a, b and c pick the
            // same modes and also mark the game ended. Any other character leaves gameWin unset.
            switch (dataStrings[1].Substring(1, 1))
            {
                case "0":
                    request.gameWin = "Last";
                    break;
                case "1":
                    request.gameWin = "Longest";
                    break;
                case "2":
                    request.gameWin = "Most";
                    break;
                case "a":
                    request.gameWin = "Last";
                    request.ended = true;
                    break;
                case "b":
                    request.gameWin = "Longest";
                    request.ended = true;
                    break;
                case "c":
                    request.gameWin = "Most";
                    request.ended = true;
                    break;
            }
            // The third and fourth header characters are single digits, so player count and next
            // player range from 0 to 9; a non-digit makes Convert.ToInt32 throw.
            int gamePlayers = Convert.ToInt32(dataStrings[1].Substring(2, 1));
            request.gamePlayers = gamePlayers;

            int gameNextPlayer = Convert.ToInt32(dataStrings[1].Substring(3, 1));
            request.nextPlayer = gameNextPlayer;

            // No seat index can reach this value, since at most nine players are parsed. If myID
            // matches nobody, no stone sets elimnated or justBlown.
            int myIndex = 69; // default value

            for (i = 0; i < gamePlayers; i++)
            {
                string newPlayer = dataStrings[i + 2];
                // A field starting with "!" marks the sender's seat; each character after the "!"
                // adds one decoded tiles-played entry, so "!" plus three characters adds three.
                if (newPlayer.Substring(0, 1) != "!")
                {
                    string newPlayerID = base64.decodeFull(newPlayer);
                    request.gamePlayerIDs.Add(newPlayerID);
                    if (newPlayerID == myID.Value)
                        myIndex = i;
                }
                else
                {
                    // The request's senderID is recorded for that seat, and the seat counts as
                    // local when senderID equals myID.
                    request.gamePlayerIDs.Add(request.senderID);
                    if (request.senderID == myID.Value)
                        myIndex = i;
                    for (j = 1; j < newPlayer.Length; j++)
                    {
                        request.gameTilesPlayed.Add(base64.decodeQuick(newPlayer.Substring(j, 1)));
                    }
                    j = 0;
                }
                // Field 2+gamePlayers holds one start character per player followed by one stone
                // character per player. With 3 players, characters 0–2 are start points and 3–5
                // are stones. "X" marks a declined seat.
                if (dataStrings[2 + gamePlayers].Substring(i, 1) != "X")
                {
                    // Start Point Data
                    int indexValue = base64.decodeQuick(dataStrings[2 + gamePlayers].Substring(i, 1));
                    // A positive value names a start glow with two digits, so 7 gives
                    // "StartGlow07"; 0 gives null, meaning no start point yet.
                    if (indexValue > 0)
                        request.gameStartPoints.Add("StartGlow" + indexValue.ToString("00"));
                    else
                        request.gameStartPoints.Add(null);
                }
                else
                {
                    request.gameStartPoints.Add("declined");
                }
                if (dataStrings[2 + gamePlayers].Substring(i + gamePlayers, 1) != "X")
                {
                    // Stone Data
                    string stoneColour = dataStrings[2 + gamePlayers].Substring(i + gamePlayers, 1);
                    // Digits 1–8 give a stone colour and 0 gives null. Lowercase a–h give the same
                    // colours and set elimnated for the local seat; uppercase A–H also set
                    // justBlown. Any other character adds no entry. The player field is parsed
                    // earlier in the same pass, so myIndex is already known for this seat.
                    switch (stoneColour)
                    {
                        case "0":
                            request.gameStones.Add(null);
                            break;
                        case "1":
                            request.gameStones.Add("Stone - Black");
                            break;
                        case "2":
                            request.gameStones.Add("Stone - Blue");
                            break;
                        case "3":
                            request.gameStones.Add("Stone - Green");
                            break;
                        case "4":
                            request.gameStones.Add("Stone - Grey");
                            break;
                        case "5":
                            request.gameStones.Add("Stone - Orange");
                            break;
                        case "6":
                            request.gameStones.Add("Stone - Red");
                            break;
                        case "7":
                            request.gameStones.Add("Stone - White");
                            break;
                        case "8":
                            request.gameStones.Add("Stone - Yellow");
                            break;
                        case "a":
                            request.gameStones.Add("Stone - Black");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "b":
                            request.gameStones.Add("Stone - Blue");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "c":
                            request.gameStones.Add("Stone - Green");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "d":
                            request.gameStones.Add("Stone - Grey");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "e":
                            request.gameStones.Add("Stone - Orange");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "f":
                            request.gameStones.Add("Stone - Red");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "g":
                            request.gameStones.Add("Stone - White");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "h":
                            request.gameStones.Add("Stone - Yellow");
                            if (myIndex == i)
                                request.elimnated = true;
                            break;
                        case "A":
                            request.gameStones.Add("Stone - Black");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "B":
                            request.gameStones.Add("Stone - Blue");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "C":
                            request.gameStones.Add("Stone - Green");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "D":
                            request.gameStones.Add("Stone - Grey");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "E":
                            request.gameStones.Add("Stone - Orange");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "F":
                            request.gameStones.Add("Stone - Red");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "G":
                            request.gameStones.Add("Stone - White");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                        case "H":
                            request.gameStones.Add("Stone - Yellow");
                            if (myIndex == i)
                            {
                                request.elimnated = true;
                                request.justBlown = true;
                            }
                            break;
                    }
                }
                else
                {
                    request.gameStones.Add("declined");
                }
            }
            i = 0;

            // Board Tile Data...
            for (i = 0; i < 36; i++)
            {
                // Each of the 36 tiles takes three characters of field 3+gamePlayers: name, place
                // and rotation, so tile i starts at character 3i.
                int tileHolder = (i * 3);
                string tileName = null;
                // The first 35 tiles are named "Tile" plus a two-digit number; the last is always
                // "DragonTile", and its name character is ignored.
                if (i != 35) {
                    int t = base64.decodeQuick(dataStrings[3 + gamePlayers].Substring(tileHolder, 1));
                    tileName = "Tile" + t.ToString("00");
                }
                else {
                    tileName = "DragonTile";
                }
                int tilePlace = base64.decodeQuick(dataStrings[3 + gamePlayers].Substring(tileHolder + 1, 1));
                Vector3 tilePosition = Vector3.zero;
                Vector3 tileOrientation = Vector3.zero;

                Vector3 leftDeckPos = new Vector3(16.56f, 2.95f, -40f);
                Vector3 rightDeckPos = new Vector3(10.16f, 2.95f, -40f);
                float heightIncrease = 0.15f;
                // Place 0 stacks the tile in the deck, turned by −180 on y and z. Tiles 0–17 go on
                // the left stack and 18–35 on the right, each 0.15 lower than the one before, so
                // tile 20 sits at x 10.16, y 2.95 − 2 × 0.15 = 2.65.
                if (tilePlace == 0)
                {
                    float tileX = 0;
                    float tileY = 0;
                    float tileZ = 0;
                    if (i < 18)
                    {
                        tileX = leftDeckPos.x;
                        tileY = leftDeckPos.y - (i * heightIncrease);
                        tileZ = leftDeckPos.z;
                    }
                    else
                    {
                        tileX = rightDeckPos.x;
                        tileY = rightDeckPos.y - ((i - 18) * heightIncrease);
                        tileZ = rightDeckPos.z;
                    }
                    tilePosition = new Vector3(tileX, tileY, tileZ);
                    tileOrientation = new Vector3(0, -180, -180);
                }
                // Places above 8 map to a grid six columns wide: t = place − 9, column t % 6 and
                // row t / 6. Place 17 gives t 8, column 2 and row 1, so x is boardEndX + offsetX −
                // 2 × gridSize and z is boardEndZ + offsetZ + gridSize. Places 1–8 leave position
                // and rotation at zero.
                if (tilePlace > 8)
                {
                    int t = tilePlace - 9;
                    int rowLength = t % 6;
                    int columnHeight = t / 6;
                    float tileX = boardEndX + offsetX - (rowLength * gridSize);
                    float tileY = 0;
                    float tileZ = boardEndZ + offsetZ + (columnHeight * gridSize);

                    tilePosition = new Vector3(tileX, tileY, tileZ);
                    // The rotation character is parsed as a number and multiplied by 90 degrees,
                    // so "3" gives 270; a non-numeric character throws.
                    tileOrientation = new Vector3(0, Convert.ToSingle(dataStrings[3 + gamePlayers].Substring(tileHolder + 2, 1)) * 90, 0);
                }
                // The place value is passed as the tile's fourth argument.
                request.gameTiles.Add(new requestBank.tile(tileName, tilePosition, tileOrientation, tilePlace));
            }
            i = 0;

            // Last Placements Data
            if (dataStrings.Length > gamePlayers + 4 && dataStrings[gamePlayers + 4].Length > 0)
            {
                // The optional field gamePlayers+4 holds pairs of characters, a tile and a player.
                // Four pairs are read with five or more players, otherwise one fewer than the
                // player count, and never more whole pairs than the field has. With 3 players and
                // a 6-character field, that gives 2 pairs.
                int placements = 4;
                if (gamePlayers < 5)
                    placements = gamePlayers - 1;
                if (dataStrings[gamePlayers + 4].Length < placements * 2)
                    placements = dataStrings[gamePlayers + 4].Length / 2;
                for (i = 0; i < placements; i++)
                {
                    string tileName = null;
                    if (i != 35)
                        tileName = "Tile" + base64.decodeQuick(dataStrings[gamePlayers + 4].Substring(i * 2, 1)).ToString("00");
                    else
                        tileName = "DragonTile";
                    request.gameLastTiles.Add(tileName);
                    string playerName = null;
                    // The player character is used as written, so "3" gives "Player 3".
                    playerName = "Player " + dataStrings[gamePlayers + 4].Substring((i * 2) + 1, 1);
                    request.gameLastPlacers.Add(playerName);
                }
            }
            i = 0;

            // Split Data...
            if (dataStrings.Length > gamePlayers + 5)
            {
                // The optional field gamePlayers+5 is cut into 3-character splits and any leftover
                // characters are dropped, so 7 characters give 2 splits.
                int splits = dataStrings[gamePlayers + 5].Length / 3;
                for (i = 0; i < splits; i++)
                {
                    string theSplit = dataStrings[gamePlayers + 5].Substring(i * 3, 3);
                    request.splits.Add(theSplit);
                }
            }
            i = 0;
            return request;
        }

        /// <summary>
        /// Sorts in place in descending creationTime order, which is newest first for the 14-digit
        /// timestamps parseRequest builds. List.Sort is not stable, so requests with equal times
        /// may swap places.
        /// </summary>
        void sortRequests(List<requestBank.request> reqList)
        {
            reqList.Sort(delegate (requestBank.request req1,
                                          requestBank.request req2)
            {
                return -req1.creationTime.CompareTo(req2.creationTime);
            });
        }

    }
}
