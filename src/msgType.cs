/// <summary>
/// Shares names with type but orders them differently, so victory is 2 here and 4 there; convert
/// between them by name, not number.
/// </summary>
public enum msgType { invite, turn, victory, poke, elimination }
