using System.Text;

/// <summary>
/// The game data's own base-64 digits: 0-9, a-z, A-Z, then '-' and '_'. encodeQuick and
/// decodeQuick map one value to one character; encodeFull and decodeFull convert a whole
/// decimal number, such as a player ID, to these digits and back, most significant first.
/// </summary>
public static class base64 {
	const string digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ-_";

	public static string encodeQuick(int value) {
		return digits.Substring(value, 1);
	}

	/// <summary>
	/// The value of a one-character code, or -1 for a character outside the digits.
	/// </summary>
	public static int decodeQuick(this string code) {
		return digits.IndexOf(code[0]);
	}

	public static string encodeFull(string decimalID) {
		ulong value = ulong.Parse(decimalID);
		StringBuilder code = new StringBuilder();
		do {
			code.Insert(0, digits[(int)(value % 64)]);
			value /= 64;
		} while (value > 0);
		return code.ToString();
	}

	public static string decodeFull(string code) {
		ulong value = 0;
		foreach (char c in code)
			value = value * 64 + (ulong)digits.IndexOf(c);
		return value.ToString();
	}
}
