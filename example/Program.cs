// Does the host's part: builds a small scene, runs some of the game's actions on it and prints what they produced.
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

static class Program
{
	static void Main()
	{
		// A game manager holding the AI's candidate moves, and a tile turned to 90 degrees.
		GameObject manager = new GameObject("Game Manager");
		PlayMakerFSM fsm = manager.AddComponent<PlayMakerFSM>();
		manager.AddComponent<MoveBank>();
		GameObject tile = new GameObject("Tile 07");
		GameObject other = new GameObject("Tile 12");
		tile.transform.localEulerAngles = new Vector3(0, 90, 0);

		// One state empties the bank, adds three assessed moves, sorts them, pulls the best and checks the tile's rotation;
		// MoveSort logs the sorted bank.
		MoveSort sort = new MoveSort { sortType = Tordevik.Tsuro.SortType.Length, lastMoveIndex = new FsmInt(), lastSafeMoveIndex = new FsmInt() };
		MoveGet get = new MoveGet { moveIndex = 0, tile = new FsmGameObject(), angle = new FsmFloat() };
		MoveCheck check = new MoveCheck { tileObject = tile, legal = new FsmBool() };
		fsm.EnterState(new MoveClear(), Move(other, 180, 30, false, 0.25f), Move(tile, 270, 20, true, 0.5f), Move(tile, 91, 42.5f, true, 0.75f), sort, get, check);
		ConvertStoneAngle direction = new ConvertStoneAngle { stone = tile, direction = new FsmString() };
		GameObjectIsActive active = new GameObjectIsActive { trueEvent = new FsmEvent("ACTIVE"), falseEvent = new FsmEvent("INACTIVE"), storeResult = new FsmBool() };
		fsm.EnterState(direction);
		fsm.EnterState(active);
		while (fsm.StateActive) Host.Frame();

		Console.WriteLine("MoveSort: last move " + sort.lastMoveIndex.Value + ", last safe move " + sort.lastSafeMoveIndex.Value);
		Console.WriteLine("MoveCheck: legal = " + check.legal.Value);
		Console.WriteLine("MoveGet: tile = " + get.tile.Value.name + ", angle = " + get.angle.Value);
		Console.WriteLine("ConvertStoneAngle: direction = " + direction.direction.Value);
		Console.WriteLine("GameObjectIsActive: stored " + active.storeResult.Value + ", events sent: " + string.Join(", ", fsm.Events));
	}

	static MoveAdd Move(GameObject tile, float angle, float length, bool survive, float surviveNext)
	{
		return new MoveAdd { tile = tile, angle = angle, length = length, loops = 2, ownedLoops = 1, freeLoops = 1, survive = survive, opponentsMoved = 1, opponentsKilled = 0, threatened = false,
			centreDistance = 1.5f, opponentDistance = 3, surviveNext = surviveNext, threatenedNext = 0, movedNext = 1, killedNext = 0, loopsNext = 3, lengthNext = 20 };
	}
}
