using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's friends on the social network, as fillFriendBank found them.
/// </summary>
public class friendBank : MonoBehaviour {

	public struct friend {
		public string name;
		public string ID;
		public string imageURL;

		public friend(string name, string ID, string imageURL) {
			this.name = name;
			this.ID = ID;
			this.imageURL = imageURL;
		}
	}

	public List<friend> friends = new List<friend>();
}
