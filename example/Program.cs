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
		MoveBank bank = manager.AddComponent<MoveBank>();
		GameObject tile = new GameObject("Tile 07");
		GameObject other = new GameObject("Tile 12");
		tile.transform.localEulerAngles = new Vector3(0, 90, 0);
		bank.moves.Add(new MoveBank.move(other, 180, 30, 1, 0, 1, false, 0, 0, false, 2, 4, 0, 0, 0, 0, 0, 0));
		bank.moves.Add(new MoveBank.move(tile, 91, 42.5f, 2, 1, 1, true, 1, 0, false, 1.5f, 3, 0.75f, 0, 1, 0, 3, 20));
		Console.WriteLine(bank.moveMsg(1));

		MoveCheck check = new MoveCheck { tileObject = tile, legal = new FsmBool() };
		MoveGet get = new MoveGet { moveIndex = 1, tile = new FsmGameObject(), angle = new FsmFloat() };
		ConvertStoneAngle direction = new ConvertStoneAngle { stone = tile, direction = new FsmString() };
		GameObjectIsActive active = new GameObjectIsActive { trueEvent = new FsmEvent("ACTIVE"), falseEvent = new FsmEvent("INACTIVE"), storeResult = new FsmBool() };
		fsm.EnterState(check, get, direction);
		fsm.EnterState(active);
		while (fsm.StateActive) Host.Frame();

		Console.WriteLine("MoveCheck: legal = " + check.legal.Value);
		Console.WriteLine("MoveGet: tile = " + get.tile.Value.name + ", angle = " + get.angle.Value);
		Console.WriteLine("ConvertStoneAngle: direction = " + direction.direction.Value);
		Console.WriteLine("GameObjectIsActive: stored " + active.storeResult.Value + ", events sent: " + string.Join(", ", fsm.Events));
	}
}
