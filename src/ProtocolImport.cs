/*
 * Builds protocol groups from two text assets when importing is set. It makes one group from
 * protocolPrefab per existing myProtocolScripts slot, adds points to them from myText, then names
 * them from myNames.
 */
using UnityEngine;

[System.Serializable]
public class ProtocolImport : MonoBehaviour {
	
	public Transform[] myProtocols;
	public Transform protocolPrefab;
	public Group[] myProtocolScripts;
	public TextAsset myText;
	public TextAsset myNames;
	public bool importing;
	
	public void Start (){
		if(importing)
			ImportProtocols(myText.text);
	}
	
	public void ImportProtocols (string startString){
		string[] sA = startString.Replace("\r\n", "\n").Split('\n');
		int pI;
		// The group count comes from the serialized array length, not from the data, and
		// myProtocols must be at least that long.
		for(pI = 0;pI < myProtocolScripts.Length; pI++){
			myProtocols[pI] = Instantiate(protocolPrefab, Vector3.zero, Quaternion.identity) as Transform;
			myProtocolScripts[pI] = myProtocols[pI].gameObject.GetComponent("Group") as Group;
		}
		for(pI = 0;pI < sA.Length;pI++){
			string[] sB = sA[pI].Split(',');
			for(int cI = 0;cI < sB.Length;cI++){
				if(sB[cI].Length > 1){
				sB[cI] = sB[cI].Substring(1, sB[cI].Length - 1);
				sB[cI] = sB[cI].Substring(0, sB[cI].Length - 1);
				}
			}
			if(sB.Length > 1)
			{
				Debug.Log(sB[3]);
				// Field 1 is the 1-based protocol id, and field 2 is a 1-based point id passed as
				// 0-based; field 3 goes through unchanged.
				myProtocolScripts[int.Parse(sB[1]) -1].AddPointDetailed(int.Parse(sB[2]) - 1, int.Parse(sB[3]));//Trying to swap numbers around without remaking data
			}
			if(pI < myProtocolScripts.Length)
				myProtocols[pI].parent = this.transform;
		}
		pI = 0;
		sA = myNames.text.Replace("\r\n", "\n").Split('\n');
		for(;pI < sA.Length;pI++){
			string[] sB = sA[pI].Split(',');
			for(int cI = 0;cI < sB.Length;cI++){
				if(sB[cI].Length > 1){
				sB[cI] = sB[cI].Substring(1, sB[cI].Length - 1);
				sB[cI] = sB[cI].Substring(0, sB[cI].Length - 1);
				}
			}
			// Each names line gives a 1-based protocol id, then the name.
			if(sB.Length > 1)
				myProtocols[int.Parse(sB[0]) - 1].name = sB[1];
		}
	}	
}
