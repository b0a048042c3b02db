using UnityEngine;

/// <summary>
/// One seat at the table. The first eighteen fields are what ES2UserType_PlayerData saves, in
/// that order.
/// </summary>
public class PlayerData : MonoBehaviour {
	public string PlayerName;
	public string PlayerID;
	public bool CustomName;
	public bool GotPicture;
	public bool Alive;
	public Vector3 StartPos;
	public Vector3 StartEul;
	public int PlayerStoneX;
	public int PlayerStoneY;
	public string PlayerStoneFacing;
	public Color PlayerCol;
	public Tordevik.Tsuro.AIType AI;
	public int CurrentTurn;
	public bool StoneMoved;
	public int Tiles;
	public int Loops;
	public int Opponents;
	public int MessageIndex;

	public GameObject PlayerPath;
	public GameObject PlayerStone;
}
