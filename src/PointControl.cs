/*
 * Owns the imported point markers, keeps them indexed by id, creates their labels and applies
 * language files. Start runs as an endless coroutine. It first reorders myPoints so slot n holds
 * the point with id n+1 and rebuilds myPointScripts to match, then handles left clicks on visible
 * points once per frame. The Enable methods take 0-based indexes into those arrays, turn a point
 * on and attach a fresh label from the myText prefab that shows the transform's current name.
 * SetLang renames points, charts and protocols and swaps CameraControl's button and mode strings.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PointControl : MonoBehaviour {
	
	public Transform[] myPoints;
	public Transform[] userPoints;
	public Transform needle;
	public Transform myText;
	public Transform textHolder;
	public Transform pointPrefab;
	public string[] myStringPoints;
	public string[] myLangImports;
	public int curLang;
	public ChartImport myCharts;
	public ProtocolImport myProtocols;
	public Point[] myPointScripts;
	public Point[] myUserPointScripts;
	public TextAsset points;
	public static PointControl myself;	
	public static bool toWhite;
	
	public IEnumerator Start (){
		myself = this;//Setting myself to this point control
		//Let's fix my names
		Transform[] newPoints = new Transform[myPoints.Length];
		// Example: a point in slot 0 with id 3 moves to slot 2. If two points share an id, the
		// later one wins; an id above the array length throws.
		for(int pI = 0;pI < myPoints.Length;pI++){
			// Unconfigured points (id 0, from blank lines) keep no slot.
			if(myPoints[pI] && myPointScripts[pI].id > 0)
				newPoints[myPointScripts[pI].id - 1] = myPoints[pI];
		}
		myPoints = newPoints;
		// Scripts are re-read from the reordered transforms so both arrays stay aligned. Empty
		// slots become null, and every loop below skips them.
		for(int pI = 0;pI < myPoints.Length;pI++){
			if(myPoints[pI])
				myPointScripts[pI] = myPoints[pI].gameObject.GetComponent("Point") as Point;
			else
				myPointScripts[pI] = null;
		}
		while(true){ 
 			if(Input.GetMouseButtonDown(0) && !CameraControl.myself.naming){
				// Hit testing runs over all points before any toggling, because CheckClick reads
				// toWhite to decide whether points that were not hit are reset.
				toWhite = false;
				foreach(Point myPoint in myPointScripts){
					if(myPoint && myPoint.renderer.enabled)
						if(myPoint.CheckClickFast ())
							toWhite = true;
				}
				foreach(Point myPoint in myUserPointScripts){
					if(myPoint && myPoint.renderer.enabled)
						if(myPoint.CheckClickFast ())
							toWhite = true;
				}
				foreach(Point myPoint in myPointScripts){
					if(myPoint && myPoint.renderer.enabled){
						myPoint.CheckClick();
					}
				}
				foreach(Point myPoint in myUserPointScripts){
					if(myPoint && myPoint.renderer.enabled){
						myPoint.CheckClick ();
					}
				}
			}
			yield return null;
		}
	}
	
	public void EnablePoints (int[] pointsOn){
		foreach(int newOne in pointsOn){
			myPointScripts[newOne].TurnOn();
			Transform newText;
			// The label starts 0.15 units above the point along the camera's up axis and is
			// parented beside this object. Point.Update then keeps it 0.13 units above.
			newText = Instantiate(myText,myPoints[newOne].position + (Camera.main.transform.up * .15f), Quaternion.identity) as Transform;
			((TextMesh)newText.gameObject.GetComponent(typeof(TextMesh))).text = myPoints[newOne].name;
			newText.parent = this.transform.parent;
			myPointScripts[newOne].myTextObject = newText;
		}
	}
	
	public void EnablePoint (int pointOn){
		myPointScripts[pointOn].TurnOn();
		Transform newText;
		newText = Instantiate(myText,myPoints[pointOn].position + (Camera.main.transform.up * .15f), Quaternion.identity) as Transform;
		((TextMesh)newText.gameObject.GetComponent(typeof(TextMesh))).text = myPoints[pointOn].name;
		newText.parent = this.transform.parent;
		myPointScripts[pointOn].myTextObject = newText;
	}
	
	/// <summary>
	/// If optional is true the optional style runs as a coroutine. The label is assigned below
	/// within the same frame, before the coroutine resumes and colours it.
	/// </summary>
	public void EnablePointOptional (int pointOn, bool optional){
		if(!optional)
			myPointScripts[pointOn].TurnOn();
		else
			myPointScripts[pointOn].StartCoroutine(myPointScripts[pointOn].TurnOnOptional());
		Transform newText;
		newText = Instantiate(myText,myPoints[pointOn].position + (Camera.main.transform.up * .15f), Quaternion.identity) as Transform;
		((TextMesh)newText.gameObject.GetComponent(typeof(TextMesh))).text = myPoints[pointOn].name;
		newText.parent = this.transform.parent;
		
		myPointScripts[pointOn].myTextObject = newText;
	}
	
	public void EnablePointsOptional (int[] pointsOn, bool[] optional){
		int myC = 0;
		foreach(int newOne in pointsOn){
			// optional must be at least as long as pointsOn because it is indexed in step with
			// it.
			if(!optional[myC])
				myPointScripts[newOne].TurnOn();
			else
				myPointScripts[newOne].StartCoroutine(myPointScripts[newOne].TurnOnOptional());
			Transform newText;
			newText = Instantiate(myText,myPoints[newOne].position + (Camera.main.transform.up * .15f), Quaternion.identity) as Transform;
			((TextMesh)newText.gameObject.GetComponent(typeof(TextMesh))).text = myPoints[newOne].name;
			newText.parent = this.transform.parent;
			myPointScripts[newOne].myTextObject = newText;
			myC++;
		}
	}
	
	public void ImportPoints (string startString){
		// Splits on line feeds after dropping the carriage return of Windows line endings. Every
		// field has its first and last character stripped.
		myStringPoints = startString.Replace("\r\n", "\n").Split('\n');
		// One point object is made per line, blank lines included. Lines with fewer than two
		// fields skip CreatePoint and keep id 0. The field order is id, name, x, y, type, so
		// "7","A","600","300","1" gives id 7 at x 0, y 3.
		myPointScripts = new Point[myStringPoints.Length];
		myPoints = new Transform[myStringPoints.Length];
		for(int myI = 0;myI < myStringPoints.Length;myI++){
			myPoints[myI] = Instantiate(pointPrefab, Vector3.zero, Quaternion.identity) as Transform;
			myPointScripts[myI] = myPoints[myI].gameObject.GetComponent("Point") as Point;
			string[] sA = myStringPoints[myI].Split(',');
			for(int cI = 0;cI < sA.Length;cI++){
				if(sA[cI].Length > 1){
				// Fields of one character or less are kept as they are.
				sA[cI] = sA[cI].Substring(1, sA[cI].Length - 1);
				sA[cI] = sA[cI].Substring(0, sA[cI].Length - 1);
				}
			}
			if(sA.Length > 1)
				myPointScripts[myI].CreatePoint(int.Parse(sA[0]), int.Parse(sA[2]), int.Parse(sA[3]), int.Parse(sA[4]), sA[1]);
			myPoints[myI].parent = this.transform;
		}
	}
	
	public void SetLang (int langNum){
		// langNum indexes myLangImports. If that file is missing, names and button strings stay
		// unchanged.
		if(System.IO.File.Exists(myLangImports[langNum])){
			string[] myImp = System.IO.File.ReadAllLines(myLangImports[langNum]);
			foreach(string s in myImp){
				string[] sA = s.Split(',');
				if(sA.Length > 2){
					// Each line holds three quoted fields: category (0 point, 1 chart, 2
					// protocol), a 1-based id and the new name. Lines with fewer fields, and other
					// categories, are skipped.
					sA[0] = sA[0].Substring(1,sA[0].Length - 2);
					sA[1] = sA[1].Substring(1,sA[1].Length - 2);
					sA[2] = sA[2].Substring(1,sA[2].Length - 2);					
					if(int.Parse (sA[0]) == 0){
						//Points
						if(int.Parse(sA[1]) - 1 < myPoints.Length)
							myPoints[int.Parse(sA[1])-1].name = sA[2];
					}else if(int.Parse (sA[0]) == 1){
						//charts
						if(int.Parse(sA[1]) - 1 < myCharts.myCharts.Length)
							myCharts.myCharts[int.Parse(sA[1])-1].name = sA[2];
					}else if(int.Parse (sA[0]) == 2){
						//Protocols
						if(int.Parse(sA[1]) - 1 < myProtocols.myProtocols.Length)
							myProtocols.myProtocols[int.Parse (sA[1])-1].name = sA[2];
					}
				}
			}
			// Index 0 selects the French strings, 1 German, 2 Portuguese and any other value
			// Spanish, the same numbering ImportFile uses.
			if(langNum == 0){
				CameraControl.myself.buttonNames = CameraControl.myself.frenchButtons;
				CameraControl.myself.modeString = CameraControl.myself.frenchMode;
			}else if(langNum == 1){
				CameraControl.myself.buttonNames = CameraControl.myself.germanButtons;
				CameraControl.myself.modeString = CameraControl.myself.germanMode;
			}else if(langNum == 2){
				CameraControl.myself.buttonNames = CameraControl.myself.portugueseButtons;
				CameraControl.myself.modeString = CameraControl.myself.portugueseMode;
			}else{
				CameraControl.myself.buttonNames = CameraControl.myself.spanishButtons;
				CameraControl.myself.modeString = CameraControl.myself.spanishMode;
			}
		}
	}
}
