/*
 * Counts the loop nodes on one tile and adds the totals to the loops, freeLoops and ownedLoops FSM
 * variables. Each child named Loop Node or Multi Node is read through its PlayMaker FSM of the
 * same name. A Loop Node counts only if it lies within half a unit of the CurvySpline path, while
 * a Multi Node always counts as three loops. Nodes are recorded in the move bank's newLoops or
 * newLoops2 list, so a node met again on a later call in the same pass is shifted from free to
 * owned; MoveClearLoops empties that list between passes.
 */
using UnityEngine;
using System;
using System.Linq;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Tordevik")]
    [Tooltip("Assess a tile's loop nodes.")]
    public class MoveLoops : FsmStateAction
    {
        [ActionSection("Input")]

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The obect containing the move bank.")]
        [RequiredField]
        [CheckForComponent(typeof(MoveBank))]
        public FsmOwnerDefault moveBankObject;

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The tile to assess.")]
        [RequiredField]
        public FsmGameObject tileObject;

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The current player.")]
        [RequiredField]
        public FsmGameObject playerObject;

        [UIHint(UIHint.FsmGameObject)]
        [Tooltip("The current path object.")]
        [RequiredField]
        [CheckForComponent(typeof(CurvySpline))]
        public FsmGameObject pathObject;

        [Tooltip("Use the 2nd loop array.")]
        public FsmBool secondTile;

        [ActionSection("Add data to...")]
        [Tooltip("The number of loops.")]
        public FsmInt loops;

        [Tooltip("The number of free loops.")]
        public FsmInt freeLoops;

        [Tooltip("The number of owned loops.")]
        public FsmInt ownedLoops;

        public override void Reset()
        {
            moveBankObject = null;
            tileObject = null;
            secondTile = false;

            loops = null;
            freeLoops = null;
            ownedLoops = null;
        }

        public override void OnEnter()
        {
            // tileLoops counts loops on the path, tileFreeLoops counts free loops and tileOwnedLoops
            // counts owned or already seen loops. They are added to the outputs at the end, never
            // assigned to them.
            int tileLoops = 0;
            int tileFreeLoops = 0;
            int tileOwnedLoops = 0;

            PlayMakerFSM loop, multi;

            GameObject moveBank = Fsm.GetOwnerDefaultTarget(moveBankObject);


            // Only direct children of the tile are visited; deeper descendants are not searched.
            foreach (Transform loopObject in tileObject.Value.transform)
            {
                // Both are reset each iteration so an FSM found on an earlier child is not reused
                // for a child with another name.
                loop = null;
                multi = null;
                if (loopObject.gameObject.name == "Loop Node")
                {
                    loop = ActionHelpers.GetGameObjectFsm(loopObject.gameObject, "Loop Node");
                }
                if (loopObject.gameObject.name == "Multi Node")
                {
                    multi = ActionHelpers.GetGameObjectFsm(loopObject.gameObject, "Multi Node");
                }


                if (loop != null)
                {
                    // Nodes off the current path are ignored entirely and add nothing to any of
                    // the three counts.
                    if (onSpline(loopObject.gameObject, pathObject.Value))
                    {
                        ++tileLoops;
                        // An unowned node is free the first time it is seen in this pass. Example:
                        // a node counted free on the first tile gives +1 free there; met again on
                        // a later tile it gives -1 free and +1 owned, so the running totals end at
                        // 0 free and 1 owned.
                        if (loop.FsmVariables.GetFsmGameObject("Owner").Value == null)
                        {
                            if (!secondTile.Value)
                            {
                                if (!moveBank.GetComponent<MoveBank>().newLoops.Contains(loopObject.gameObject))
                                {
                                    ++tileFreeLoops;
                                    moveBank.GetComponent<MoveBank>().newLoops.Add(loopObject.gameObject);
                                }
                                else
                                {
                                    --tileFreeLoops; ++tileOwnedLoops;

                                }
                            }
                            else
                            {
                                if (!moveBank.GetComponent<MoveBank>().newLoops2.Contains(loopObject.gameObject))
                                {
                                    ++tileFreeLoops;
                                    moveBank.GetComponent<MoveBank>().newLoops2.Add(loopObject.gameObject);
                                }
                                else
                                {
                                    --tileFreeLoops; ++tileOwnedLoops;

                                }
                            }
                        }
                        // This test runs independently of the unowned branch above and adds one
                        // owned loop when the node's Owner is the current player.
                        if (loop.FsmVariables.GetFsmGameObject("Owner").Value == playerObject.Value)
                        {
                            ++tileOwnedLoops;
                        }

                    }
                }

                if(multi != null)
                {
                    // A Multi Node is not tested against the path; it always adds three loops to
                    // the tile.
                    tileLoops += 3;
                    // Owner slots are read in order 01, 02, 03, and the first empty slot makes all
                    // remaining slots free. Example: Owner01 is the player, Owner02 is another
                    // object and Owner03 is empty, giving 1 owned and 1 free.
                    if (multi.FsmVariables.GetFsmGameObject("Owner01").Value == null)
                    {
                        tileFreeLoops += 3;
                    }
                    else
                    {
                        if (multi.FsmVariables.GetFsmGameObject("Owner01").Value == playerObject.Value)
                        {
                            ++tileOwnedLoops;
                        }

                        if (multi.FsmVariables.GetFsmGameObject("Owner02").Value == null)
                        {
                            tileFreeLoops += 2;
                        }
                        else
                        {
                            if (multi.FsmVariables.GetFsmGameObject("Owner02").Value == playerObject.Value)
                            {
                                ++tileOwnedLoops;
                            }

                            if (multi.FsmVariables.GetFsmGameObject("Owner03").Value == null)
                            {
                                tileFreeLoops += 1;
                            }
                            else
                            {
                                if (multi.FsmVariables.GetFsmGameObject("Owner03").Value == playerObject.Value)
                                {
                                    ++tileOwnedLoops;
                                }
                            }
                        }
                    }
                    // The Multi Node is cached whatever its owners. When it is already in the
                    // list, one free loop is removed, one owned loop is added, and the tile's loop
                    // count is set to 0.
                    if (!secondTile.Value)
                    {
                        if (!moveBank.GetComponent<MoveBank>().newLoops.Contains(loopObject.gameObject))
                        {
                            moveBank.GetComponent<MoveBank>().newLoops.Add(loopObject.gameObject);
                        }
                        else
                        {
                            --tileFreeLoops;
                            tileLoops = 0;
                            ++tileOwnedLoops;
                        }
                    }
                    else
                    {
                        if (!moveBank.GetComponent<MoveBank>().newLoops2.Contains(loopObject.gameObject))
                        {
                            moveBank.GetComponent<MoveBank>().newLoops2.Add(loopObject.gameObject);
                        }
                        else
                        {
                            --tileFreeLoops;
                            tileLoops = 0;
                            ++tileOwnedLoops;
                        }
                    }

                }

            }

            // Because the totals are added to the existing values, the caller must zero loops,
            // freeLoops and ownedLoops before the first tile of a pass; tileFreeLoops can be
            // negative and lower freeLoops.
            loops.Value = loops.Value + tileLoops;
            freeLoops.Value = freeLoops.Value + tileFreeLoops;
            ownedLoops.Value = ownedLoops.Value + tileOwnedLoops;

            Finish();
        }

        /// <summary>
        /// Reports whether loopObject lies within 0.5 units of the spline on pathObject.
        /// GetNearestPointTF gives a TF value for the closest point, Interpolate turns it back into
        /// a position, and the straight-line distance is compared with the threshold.
        /// </summary>
        private bool onSpline(GameObject loopObject, GameObject pathObject)
        {
            bool onSpline = false;

            //The path.
            CurvySpline path = pathObject.GetComponent<CurvySpline>();           

            //The position of the loop.
            Vector3 loopPos = loopObject.transform.position;

            //Find the nearest point on the path to the loop.
            float tf = path.GetNearestPointTF(loopPos);
            // Example: a loop 0.3 units from its nearest spline point is on the path and one 0.6
            // units away is not; a distance of exactly 0.5 still counts.
            Vector3 nearestPos = path.Interpolate(tf);

            //Find the distance between the loop and the path.
            float distance = Vector3.Distance(loopPos, nearestPos);

            //If the distance is less than the threshold then it is on the path.
            if (distance <= .5f) { onSpline = true; }

            //Give caller.
            return onSpline;
        }
    }
}
