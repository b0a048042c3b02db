/// <summary>
/// Three values, Facebook, Twitter and Media, numbered 0 to 2 by declaration order.
/// </summary>
public enum Share { Facebook, Twitter, Media }
