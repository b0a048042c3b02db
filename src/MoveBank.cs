using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveBank : MonoBehaviour {
	public struct move {
		
		public GameObject tile;
		public float angle;
		public float length;
		public int loops;
		public int ownedLoops;
		public int freeLoops;
		public bool survive;
		public int opponentsMoved;
		public int opponentsKilled;
		public bool threatened;
		public float centreDistance;
		public float opponentDistance;
		public float surviveNext;
		public float threatenedNext;
		public int movedNext;
		public int killedNext;
		public int loopsNext;
		public float lengthNext;

		/// <summary>
		/// Arguments map in order to the fields above, p1 to tile through p18 to lengthNext.
		/// </summary>
		public move(GameObject p1, float p2, float p3, int p4, int p5, int p6, bool p7, int p8, int p9, bool p10, float p11, float p12, float p13, float p14, int p15, int p16, int p17, float p18) {
			this.tile=p1; 
			this.angle=p2; 
			this.length=p3; 
			this.loops=p4;
			this.ownedLoops=p5;
			this.freeLoops=p6;
			this.survive=p7;
			this.opponentsMoved=p8;
			this.opponentsKilled=p9;
			this.threatened=p10;
			this.centreDistance=p11;
			this.opponentDistance=p12;
			this.surviveNext=p13;
			this.threatenedNext=p14;
			this.movedNext=p15;
			this.killedNext=p16;
			this.loopsNext=p17;
			this.lengthNext=p18;
		}
	}
	
	public List<move> moves = new List<move>();
	public List<GameObject> newLoops = new List<GameObject>();
	public List<GameObject> newLoops2 = new List<GameObject>();

    /// <summary>
    /// index must be within 0 to moves.Count - 1. Loops print as total/free/owned, not in field
    /// order. surviveNext is a fraction, so 0.75 prints as 75%.
    /// </summary>
    public string moveMsg(int index) {
		string newMsg = "Move " + index + ": " 
			+ moves[index].tile.name + " @ " + moves[index].angle + " = " + (moves[index].survive ? "Alive" : "Dead") + " at " + moves[index].length + "cm. "
			+ "Loops: " + moves[index].loops + "/" + moves[index].freeLoops + "/" + moves[index].ownedLoops + ". " 
			+ "Opp = " + moves[index].opponentsMoved + "/" + moves[index].opponentsKilled + ", Range: " + moves[index].opponentDistance + "cm, " + (moves[index].threatened ? "Dangerous" : "Safe") + ", Center:" + moves[index].centreDistance + "cm" + ". "
			+ "Next Move = Survival:" + (moves[index].surviveNext*100f) + "%, " 
			+ "Loops: " + moves[index].loopsNext + ", "
			+ "Opp = " + moves[index].movedNext + "/" + moves[index].killedNext + "at " + moves[index].lengthNext + "cm.";

		return newMsg;
	}

	public void dumpMove(int index) {
		Debug.Log(moveMsg(index));
	}

	/// <summary>
	/// One line per move under the title, with no newline after the last; an empty list logs only
	/// the title.
	/// </summary>
	public void dumpAll(string Title) {
		int meep = moves.Count;
		int i = 0;
		string debugMsg = Title + "\n";
		while (i<meep) {
			debugMsg += moveMsg(i);
			if (i<meep-1)
				debugMsg +=  "\n";
			i++;
		}
		Debug.Log(debugMsg);
	}
}
