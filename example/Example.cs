// The start: plays the engine's part. It builds the scene as the editor's inspector set it, runs the first frame,
// prints ImportFile's screenInfo and what is drawn, then presses the mouse for one frame at each "click X Y" line
// read from standard input and prints what is drawn after it. Debug.Log goes to standard error.
using System;
using System.IO;
using UnityEngine;

public class Example {
	
	public static void Main (){
		ImportFile importer = Build ();
		Engine.Frame ();
		Console.WriteLine (importer.screenInfo);
		Show ();
		string line;
		while((line = Console.ReadLine ()) != null){
			string[] words = line.Split (' ');
			if(words.Length == 3 && words[0] == "click"){
				// Time passes before the press, and a frame after it lets the labels settle.
				Engine.Frame ();
				Input.Press (float.Parse (words[1]), float.Parse (words[2]));
				Engine.Frame ();
				Engine.Frame ();
				Show ();
			}
		}
	}
	
	static void Show (){
		Console.WriteLine ("drawn:");
		foreach(string drawn in Engine.Draw ())
			Console.WriteLine (drawn);
	}
	
	// The data folder, looked for upwards from the program's own folder.
	public static string Data (string file){
		string folder = AppContext.BaseDirectory;
		while(!Directory.Exists (Path.Combine (folder, "data")))
			folder = Path.GetDirectoryName (folder);
		return Path.Combine (folder, "data", file);
	}
	
	// The scene, in the order each Start relies on: camera, points, charts, protocols, import file.
	public static ImportFile Build (){
		Engine.Clear ();
		GameObject camera = new GameObject ("Camera");
		camera.AddComponent<Camera> ();
		camera.transform.position = new Vector3 (0, 0, -10);
		CameraControl control = camera.AddComponent<CameraControl> ();
		control.buttonNames = new string[]{"Turn", "Zoom"};
		control.modeString = "View";
		control.frenchButtons = new string[]{"Tourner", "Zoomer"};
		control.frenchMode = "Vue";
		control.germanButtons = new string[]{"Drehen", "Zoomen"};
		control.germanMode = "Ansicht";
		control.portugueseButtons = new string[]{"Girar", "Ampliar"};
		control.portugueseMode = "Vista";
		control.spanishButtons = new string[]{"Girar", "Ampliar"};
		control.spanishMode = "Vista";
		
		GameObject point = new GameObject ("Point");
		point.prefab = true;
		point.AddComponent<Point> ();
		point.AddComponent<Renderer> ().enabled = false;
		GameObject halo = new GameObject ("Halo");
		halo.AddComponent<Renderer> ().enabled = false;
		halo.transform.parent = point.transform;
		GameObject label = new GameObject ("Label");
		label.prefab = true;
		label.AddComponent<TextMesh> ();
		label.AddComponent<Renderer> ();
		PointControl master = new GameObject ("PointControl").AddComponent<PointControl> ();
		master.pointPrefab = point.transform;
		master.myText = label.transform;
		master.myLangImports = new string[]{Data ("fr.txt"), Data ("de.txt"), Data ("bp.txt"), Data ("es.txt")};
		master.ImportPoints (File.ReadAllText (Data ("points.txt")));
		
		master.myCharts = new GameObject ("Charts").AddComponent<ChartImport> ();
		SetGroups (master.myCharts, "charts");
		master.myProtocols = new GameObject ("Protocols").AddComponent<ProtocolImport> ();
		SetGroups (master.myProtocols, "protocols");
		
		ImportFile importer = new GameObject ("ImportFile").AddComponent<ImportFile> ();
		importer.master = master;
		importer.masterText = new GameObject ("MasterText").AddComponent<TextMesh> ();
		importer.masterText.gameObject.AddComponent<Renderer> ();
		importer.fileName = Data ("import.txt");
		return importer;
	}
	
	static void SetGroups (ProtocolImport groups, string kind){
		GameObject group = new GameObject ("Group");
		group.prefab = true;
		group.AddComponent<Group> ();
		groups.protocolPrefab = group.transform;
		groups.importing = true;
		groups.myText = new TextAsset (File.ReadAllText (Data (kind + ".txt")));
		groups.myNames = new TextAsset (File.ReadAllText (Data (kind + "-names.txt")));
		int count = File.ReadAllLines (Data (kind + "-names.txt")).Length;
		groups.myProtocols = new Transform[count];
		groups.myProtocolScripts = new Group[count];
	}
}
