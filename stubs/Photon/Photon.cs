// Stand-in for Photon PUN's client: connection state the host sets, and join requests recorded instead of sent.
using System.Collections;
using System.Collections.Generic;

public enum LobbyType { AsyncRandomLobby }

public enum ServerConnection { MasterServer }

public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
}

public class EnterRoomParams
{
	public string RoomName;
	public bool RejoinOnly;
	public Hashtable PlayerProperties;
	public TypedLobby Lobby;
}

public class PhotonPlayer
{
	public Hashtable CustomProperties = new Hashtable();
}

public class NetworkingPeer
{
	public ServerConnection Server = ServerConnection.MasterServer;
	// Each room join asked for, in order.
	public readonly List<EnterRoomParams> JoinRequests = new List<EnterRoomParams>();

	public bool OpJoinRoom(EnterRoomParams opParams)
	{
		JoinRequests.Add(opParams);
		return true;
	}
}

public static class PhotonNetwork
{
	public static bool offlineMode, inRoom, connectedAndReady;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static PhotonPlayer player = new PhotonPlayer();
}
