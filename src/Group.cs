using UnityEngine;

[System.Serializable]
public class Group : MonoBehaviour {
	
	public int[] myPoints;
	public int[] myDetails;
	
	public void AddPointDetailed (int point, int detail){
		System.Array.Resize(ref myPoints, myPoints.Length + 1);
		myPoints[myPoints.Length - 1] = point;
		System.Array.Resize(ref myDetails, myDetails.Length + 1);
		myDetails[myDetails.Length - 1] = detail;
	}
	
	// A detail of 0 shows the point normally, any other value in the grey optional style.
	public void ShowGroup (){
		bool[] optional = new bool[myDetails.Length];
		for(int gI = 0;gI < myDetails.Length;gI++)
			optional[gI] = myDetails[gI] != 0;
		PointControl.myself.EnablePointsOptional(myPoints, optional);
	}
}
