/// <summary>
/// Same names as msgType in another order: pass has no match there, and elimination is 3 here but 4
/// there.
/// </summary>
public enum type { invite, turn, pass, elimination, victory }
