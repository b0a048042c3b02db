/// <summary>
/// Saves and restores a PlayerData by writing its fields one after another through an ES2 writer
/// and reading them back in the same order through an ES2 reader. The stream holds no field names,
/// so Write and the two-argument Read must list the same fields in the same order with the same
/// types. The one-argument Read gets an instance with GetOrCreate and fills it through the
/// two-argument Read.
/// </summary>
public class ES2UserType_PlayerData : ES2Type {
	public ES2UserType_PlayerData() : base(typeof(PlayerData)){}

	public override void Write(object obj, ES2Writer writer){
		// The cast throws InvalidCastException if obj is not a PlayerData.
		PlayerData data = (PlayerData)obj;
		writer.Write(data.PlayerName);
		writer.Write(data.PlayerID);
		writer.Write(data.CustomName);
		writer.Write(data.GotPicture);
		writer.Write(data.Alive);
		writer.Write(data.StartPos);
		writer.Write(data.StartEul);
		writer.Write(data.PlayerStoneX);
		writer.Write(data.PlayerStoneY);
		writer.Write(data.PlayerStoneFacing);
		writer.Write(data.PlayerCol);
		writer.Write(data.AI);
		writer.Write(data.CurrentTurn);
		writer.Write(data.StoneMoved);
		writer.Write(data.Tiles);
		writer.Write(data.Loops);
		writer.Write(data.Opponents);
		writer.Write(data.MessageIndex);
	}

	public override object Read(ES2Reader reader){
		PlayerData data = GetOrCreate<PlayerData>();
		// Hands the filling to the overload below so that both read paths use one field order.
		Read(reader, data);
		return data;
	}

	/// <summary>
	/// Sets the fields on an existing object instead of creating a new one.
	/// </summary>
	public override void Read(ES2Reader reader, object c){
		PlayerData data = (PlayerData)c;
		data.PlayerName = reader.Read<System.String>();
		data.PlayerID = reader.Read<System.String>();
		data.CustomName = reader.Read<System.Boolean>();
		data.GotPicture = reader.Read<System.Boolean>();
		data.Alive = reader.Read<System.Boolean>();
		data.StartPos = reader.Read<UnityEngine.Vector3>();
		data.StartEul = reader.Read<UnityEngine.Vector3>();
		data.PlayerStoneX = reader.Read<System.Int32>();
		data.PlayerStoneY = reader.Read<System.Int32>();
		data.PlayerStoneFacing = reader.Read<System.String>();
		data.PlayerCol = reader.Read<UnityEngine.Color>();
		// The type read here has to match how Write stored AI, or every later value would be
		// misread.
		data.AI = reader.Read<Tordevik.Tsuro.AIType>();
		data.CurrentTurn = reader.Read<System.Int32>();
		data.StoneMoved = reader.Read<System.Boolean>();
		data.Tiles = reader.Read<System.Int32>();
		data.Loops = reader.Read<System.Int32>();
		data.Opponents = reader.Read<System.Int32>();
		data.MessageIndex = reader.Read<System.Int32>();
	}
}
