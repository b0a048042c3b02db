/*
 * Builds an ID on enable when NodeID is empty. A node named "Multi Node" gets "Multi"; any other
 * node gets its parent name's last two characters plus its local x and z times ten.
 */
using System.Text;
using UnityEngine;

public class LoopNodeData : MonoBehaviour {

	public string NodeID;
	
	void OnEnable() {
		// build the ID for this loop node
		if (NodeID==string.Empty) {
			if (transform.gameObject.name!="Multi Node") {
				string RefString = transform.parent.gameObject.name;
				// The parent name needs at least two characters. A parent ending in "07" with the
				// node at local (0.3, y, 1.2) gives "07(03,12)".
				RefString = RefString.Substring (RefString.Length - 2);
				float FloatX = transform.localPosition.x * 10;
				float FloatZ = transform.localPosition.z * 10;
				string XRef = FloatX.ToString("00");
				string ZRef = FloatZ.ToString("00");
				StringBuilder NodePos = new StringBuilder(RefString);
				NodePos.Append("(");
				NodePos.Append(XRef);
				NodePos.Append(",");
				NodePos.Append(ZRef);
				NodePos.Append(")");
				NodeID = NodePos.ToString();
			}
			else
				NodeID="Multi";
		}
	}
}
