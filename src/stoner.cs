/// <summary>
/// A stone colour and how often it was played.
/// </summary>
public class stoner {
	public string name;
	public int count;

	public stoner(string name, int count) {
		this.name = name;
		this.count = count;
	}
}
