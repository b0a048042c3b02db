/*
 * Stores scored candidate moves as move structs in a list and formats them for the debug log.
 * moveMsg turns one entry into a single line. dumpMove logs that line, and dumpAll logs a title
 * followed by every entry, one per line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveBank : MonoBehaviour {
	/// <summary>
	/// A value type: the list indexer returns a copy, so changing a field of a stored move means
	/// writing the whole struct back into moves.
	/// </summary>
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
		/// Assigns each field from the parameter of the same name, in declaration order.
		/// </summary>
		public move(GameObject tile, float angle, float length, int loops, int ownedLoops, int freeLoops, bool survive, int opponentsMoved, int opponentsKilled, bool threatened, float centreDistance, float opponentDistance, float surviveNext, float threatenedNext, int movedNext, int killedNext, int loopsNext, float lengthNext) {
			this.tile=tile; 
			this.angle=angle; 
			this.length=length; 
			this.loops=loops;
			this.ownedLoops=ownedLoops;
			this.freeLoops=freeLoops;
			this.survive=survive;
			this.opponentsMoved=opponentsMoved;
			this.opponentsKilled=opponentsKilled;
			this.threatened=threatened;
			this.centreDistance=centreDistance;
			this.opponentDistance=opponentDistance;
			this.surviveNext=surviveNext;
			this.threatenedNext=threatenedNext;
			this.movedNext=movedNext;
			this.killedNext=killedNext;
			this.loopsNext=loopsNext;
			this.lengthNext=lengthNext;
		}
	}
	
	public List<move> moves = new List<move>();
	public List<GameObject> newLoops = new List<GameObject>();
	public List<GameObject> newLoops2 = new List<GameObject>();

    /// <summary>
    /// The index must lie within moves. Loops print as loops/freeLoops/ownedLoops, which is not
    /// declaration order. surviveNext is multiplied by 100, so 0.75 shows as 75%. threatenedNext is
    /// not printed.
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

	public void dumpAll(string Title) {
		int count = moves.Count;
		int i = 0;
		// Newlines go only between entries, so an empty list logs just the title and one newline.
		string debugMsg = Title + "\n";
		while (i<count) {
			debugMsg += moveMsg(i);
			if (i<count-1)
				debugMsg +=  "\n";
			i++;
		}
		Debug.Log(debugMsg);
	}
}
