/// <summary>
/// One tile's triple in the game data that BuildData writes: number, place and rotation. A tile
/// left untouched stays in the deck, unturned.
/// </summary>
public class tile {
	public string tileIndex;
	public string tilePlace = "0";
	public string tileAngle = "0";

	public tile(string tileIndex) {
		this.tileIndex = tileIndex;
	}
}
