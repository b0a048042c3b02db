using UnityEngine;
using System;
using System.Linq;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Orders bank.moves by the chosen strategy. Every strategy ranks surviving moves first, so the
    /// survivors form a prefix of the list.
    /// </summary>
    [ActionCategory("Tordevik")]
    [Tooltip("Sort the moves from the move bank.")]
    public class MoveSort : FsmStateAction
    {
        [ActionSection("Move Bank")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        [Tooltip("The cireteria by which to sort the moves.")]
        public Tordevik.Tsuro.SortType sortType;

        [ActionSection("Return")]

        [Tooltip("The last move.")]
        public FsmInt lastMoveIndex;

        [Tooltip("The last safe move.")]
        public FsmInt lastSafeMoveIndex;

        public override void Reset()
        {
            moveBankObject = null;
            sortType = Tordevik.Tsuro.SortType.Survival;

            lastMoveIndex = null;
            lastSafeMoveIndex = null;
        }

        public override void OnEnter()
        {
            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);
            MoveBank bank = moveBank.GetComponent<MoveBank>();
            switch (sortType)
            {
                case Tordevik.Tsuro.SortType.Survival: //Is survival the only thing that matters?
                    // bool.CompareTo puts false before true, so swapping the arguments puts
                    // surviving moves first. List.Sort is unstable, so moves with equal keys can
                    // come out in any order.
                    bank.moves.Sort((move1, move2) => move2.survive.CompareTo(move1.survive));
                    break;
                case Tordevik.Tsuro.SortType.Length: //Do we want to maximise loop distance?
                    // Ties on survival go to lower threatened values first, then to the longest
                    // length.
                    bank.moves.Sort((move1, move2) => //Survival then length.
                        move1.survive.Equals(move2.survive) ? move1.threatened.Equals(move2.threatened) ? -1 * move1.length.CompareTo(move2.length) : move1.threatened.CompareTo(move2.threatened) //Safe angles only then longest.
                        : -1 * move1.survive.CompareTo(move2.survive));
                    break;
                case Tordevik.Tsuro.SortType.Nodes: //Do we want to maximise loop nodes?
                    // Ties on survival go to more owned loops, then to more free loops.
                    bank.moves.Sort((move1, move2) => //Survival then owned loops then free loops.
                        move1.survive.Equals(move2.survive) ? move1.ownedLoops.Equals(move2.ownedLoops) ? -1 * move1.freeLoops.CompareTo(move2.freeLoops) : -1 * move1.ownedLoops.CompareTo(move2.ownedLoops)
                        : -1 * move1.survive.CompareTo(move2.survive));
                    break;
                case Tordevik.Tsuro.SortType.Safety: //Do we want to maximise safety?
                    // After threatened, the move with the smallest centreDistance ranks first.
                    bank.moves.Sort((move1, move2) => //Survival then safety.
                        move1.survive.Equals(move2.survive) ? move1.threatened.Equals(move2.threatened) ? move1.centreDistance.CompareTo(move2.centreDistance) : move1.threatened.CompareTo(move2.threatened) //Safe angles only then closest to centre.
                        : -1 * move1.survive.CompareTo(move2.survive));
                    break;
                case Tordevik.Tsuro.SortType.Kills: //Sorted by survival only.
                    bank.moves.Sort((move1, move2) => move2.survive.CompareTo(move1.survive));
                    break;
                case Tordevik.Tsuro.SortType.Lengthx2: //Do we want to maximise double loop distance?
                    // Like Length, but equal lengths are broken by the larger lengthNext.
                    bank.moves.Sort((move1, move2) => //Survival then length then next length.
                        move1.survive.Equals(move2.survive) ? move1.threatened.Equals(move2.threatened) ? move1.length.Equals(move2.length) ? -1 * move1.lengthNext.CompareTo(move2.lengthNext) : -1 * move1.length.CompareTo(move2.length) //Lengths next tile.
                        : move1.threatened.CompareTo(move2.threatened) : -1 * move1.survive.CompareTo(move2.survive));
                    break;
                case Tordevik.Tsuro.SortType.Safetyx2: //Do we want to maximise double safety?
                    // After threatened, a higher surviveNext ranks first, then the smaller
                    // centreDistance.
                    bank.moves.Sort((move1, move2) => //survive, then threatened. Then next safety then closest to center.
                        move1.survive.Equals(move2.survive) ? move1.threatened.Equals(move2.threatened) ? move1.surviveNext.Equals(move2.surviveNext) ? move1.centreDistance.CompareTo(move2.centreDistance) : -1 * move1.surviveNext.CompareTo(move2.surviveNext) //Safe angles then safest next tile then closest to centre.
                        : move1.threatened.CompareTo(move2.threatened) : -1 * move1.survive.CompareTo(move2.survive));
                    break;
                case Tordevik.Tsuro.SortType.Hunter: //Do we want to live and kill our opponents
                    // After threatened, more opponentsKilled ranks first, then the smaller
                    // opponentDistance.
                    bank.moves.Sort((move1, move2) => //survive, then threatened, then kills, then closeness to last.
                        move1.survive.Equals(move2.survive) ? move1.threatened.Equals(move2.threatened) ? move1.opponentsKilled.Equals(move2.opponentsKilled) ? move1.opponentDistance.CompareTo(move2.opponentDistance) : -1 * move1.opponentsKilled.CompareTo(move2.opponentsKilled) : move1.threatened.CompareTo(move2.threatened) : -1 * move1.survive.CompareTo(move2.survive));
                    break;
            }
            // This is -1 when the bank holds no moves.
            lastMoveIndex.Value = bank.moves.Count - 1;
            // Because survivors come first, this is the last survivor's index. It is -1 when no
            // move survives.
            lastSafeMoveIndex.Value = bank.moves.FindLastIndex(move1 => move1.survive);

            bank.dumpAll("After sort:");
            Finish();
        }
    }
}
