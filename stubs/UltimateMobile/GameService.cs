// Stand-in for Ultimate Mobile's game service (UM_GameServiceManager): the signed-in state and the players the
// service knows, with their pictures, kept in memory and set up by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_Player
{
	public string PlayerId, Name;
	public Texture2D SmallPhoto, BigPhoto;
	// The pictures the service holds for this player, handed over when loaded.
	public Texture2D ServerSmallPhoto, ServerBigPhoto;
	public event Action<Texture2D> SmallPhotoLoaded, BigPhotoLoaded;

	public UM_Player(string playerId, string name) { PlayerId = playerId; Name = name; }

	// A picture the service does not hold never arrives.
	public void LoadSmallPhoto() { if (ServerSmallPhoto != null) Host.Later(() => { SmallPhoto = ServerSmallPhoto; if (SmallPhotoLoaded != null) SmallPhotoLoaded(SmallPhoto); }); }
	public void LoadBigPhoto() { if (ServerBigPhoto != null) Host.Later(() => { BigPhoto = ServerBigPhoto; if (BigPhotoLoaded != null) BigPhotoLoaded(BigPhoto); }); }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public UM_ConnectionState ConnectionSate = UM_ConnectionState.DISCONNECTED;
	// Every player the service knows, the signed-in one included.
	public readonly List<UM_Player> Players = new List<UM_Player>();

	public UM_Player GetPlayer(string playerId) { return Players.FirstOrDefault(p => p.PlayerId == playerId); }
}
