// Stand-in for UniPasteBoard: an in-memory clipboard.
public static class UniPasteBoard
{
	static string clipboard = "";

	public static void SetClipBoardString(string text) { clipboard = text; }
	public static string GetClipBoardString() { return clipboard; }
}
