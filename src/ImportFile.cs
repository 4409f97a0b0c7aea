/*
 * Reads a setup file, whose path may come from the last command-line argument, and applies it
 * through the PointControl in master. Start records the arguments in screenInfo and then calls
 * ImportData. ImportData parses the file in two passes into the parallel arrays types, ids and
 * optional, switching language on two-letter lines as it goes. It then walks those arrays to show
 * each point, chart or protocol.
 */
using UnityEngine;

[System.Serializable]
public class ImportFile : MonoBehaviour {

	public string fileName;
	public string[] displayStrings;
	public string screenInfo;
	public TextMesh masterText;
	public int[] types;
	public int[] ids;
	public int[] optional;
	public int lastMajor = -1;
	public PointControl master;
	public static ImportFile myself;
	
	public void Start (){
		myself = this;
		string[] args = System.Environment.GetCommandLineArgs ();
		if (args.Length > 1) {
			screenInfo = "Received information in command line: ";
			foreach (string s in args) {
				screenInfo += System.Environment.NewLine + s;
			}
			// Only the last argument is tried as a path; if it does not exist, fileName keeps its
			// serialized value.
			if (System.IO.File.Exists (args [args.Length - 1])) {
				screenInfo += System.Environment.NewLine + "Loaded file from above location";
				fileName = args [args.Length - 1];
			}	
		} else {		
			screenInfo = "Received no info in command line.";
		}
		ImportData ();
	}

	public void ImportData (){
		if (System.IO.File.Exists(fileName)) {
			string[] myImports = System.IO.File.ReadAllLines (fileName);
			int iCount = 0; 
			int myCount = 0;
			for (iCount = 0;iCount < myImports.Length ; iCount++) {
				// The first pass sizes the arrays. It counts the same lines the second pass
				// stores: those longer than one character that begin with a double quote. Every
				// slot is therefore filled.
				if (myImports [iCount].Length > 1 && myImports [iCount] [0] != '#' 
					&& myImports [iCount] [0] == '"')
					myCount++;
			}
			types = new int[myCount];
			ids = new int[myCount];
			optional = new int[myCount];
			displayStrings = new string[myCount];
			myCount = 0;
			for (iCount = 0;iCount < myImports.Length ; iCount++) {
				if (myImports [iCount].Length > 1 && myImports [iCount] [0] != '#') {
					if(myImports [iCount][0] == '"'){
					// Fields 0, 1 and 3 lose their first and last characters (the quotes), and
					// field 2 is not read. For the line "chart","4","x","0" this gives type 1, id
					// 4 and optional 0.
					string[] mySa = myImports [iCount].Split (',' );
					mySa [0] = mySa [0].Substring (1, mySa [0].Length - 2);
					mySa [1] = mySa [1].Substring (1, mySa [1].Length - 2);
					mySa [3] = mySa [3].Substring (1, mySa [3].Length - 2);
						if (mySa [0] == "point") {
							types [myCount] = 0;
						} else if (mySa [0] == "chart") {
							types [myCount] = 1;
							lastMajor = myCount;
							masterText.text = master.myCharts.myCharts [int.Parse (mySa [1]) - 1].name;
						} else {
							types [myCount] = 2;
							lastMajor = myCount;
							masterText.text = master.myProtocols.myProtocols [int.Parse (mySa [1]) - 1].name;
						}
						ids [myCount] = int.Parse (mySa [1]);
						optional [myCount] = int.Parse (mySa [3]);
						myCount++;
					} else if(myImports[iCount] == "FR"){
						master.SetLang(0);// Load French!
						screenInfo += System.Environment.NewLine+ System.Environment.NewLine + "New Language is French";
					}else if(myImports[iCount] == "DE"){
						master.SetLang(1);// Load German!
						screenInfo += System.Environment.NewLine+ System.Environment.NewLine + "New Language is German";
					}else if(myImports[iCount] == "BP"){
						master.SetLang(2);// Load Portuguese!
						screenInfo += System.Environment.NewLine+ System.Environment.NewLine + "New Language is Portuguese";
					}else if(myImports[iCount] == "ES"){
						master.SetLang(3); //load Spanish!
						screenInfo += System.Environment.NewLine+ System.Environment.NewLine + "New Language is Spanish";
					}
				}
			}
		}
		// Stored ids are 1-based and become indexes by subtracting one. A point with optional 0
		// gets the plain style; any other value gets the optional one.
		for(int imX = 0;imX < types.Length;imX++){
			if(types [imX] == 0){
				if(optional [imX] == 0){
				   master.EnablePoint (ids [imX] -1);
				}else{
				   master.EnablePointOptional (ids[imX] - 1, true);
				}
			}else if(types [imX] == 1){
				master.myCharts.myChartScripts[ids [imX] - 1].ShowGroup ();
			}else{
				master.myProtocols.myProtocolScripts [ids [imX] - 1].ShowGroup ();
			}
		}
	}	
	
	public void OnGUI (){
	}
}
