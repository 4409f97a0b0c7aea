using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene and runs its frames through the stand-in engine.
public class ViewerTests {
	
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets a freshly cleared and built
	/// scene before any frame has run.
	/// </summary>
	ImportFile importer = Example.Build ();
	PointControl master { get { return importer.master; } }
	
	/// <summary>
	/// Ids start at 1 and, once a frame has run, each sits at index id - 1.
	/// </summary>
	Point Script (int id){
		return master.myPointScripts[id - 1];
	}
	
	string Drawn (){
		return string.Join ("\n", Engine.Draw ());
	}
	
	/// <summary>
	/// The press lasts for this frame only, since Frame clears Input.down at its end.
	/// </summary>
	void Click (float x, float y){
		Input.Press (x, y);
		Engine.Frame ();
	}
	
	// A scene that shows nothing until a test does.
	void StartEmpty (){
		// This must happen before the first frame, because each Start runs only once.
		importer.fileName = "";
		Engine.Frame ();
	}
	
	static string Run (string arguments){
		// Arguments need their own leading space. Closing input ends the example's read loop after
		// its first output, and reading to the end before WaitForExit keeps a full output pipe
		// from stalling the child.
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "example.dll") + arguments);
		start.RedirectStandardOutput = true;
		start.RedirectStandardInput = true;
		Process run = Process.Start (start);
		run.StandardInput.Close ();
		string output = run.StandardOutput.ReadToEnd ();
		run.WaitForExit ();
		return output;
	}
	
	[Fact]
	public void StartsWithTheImportFileNamedLastElseTheScenesFile (){
		// A file named on the command line is loaded in place of the scene's import.txt; without
		// one, the output starts with the no-argument message.
		string file = Path.GetTempFileName ();
		File.WriteAllText (file, "DE\n\"point\",\"4\",\"x\",\"0\"");
		string output = Run (" " + file);
		Assert.Contains (file + Environment.NewLine + "Loaded file from above location", output);
		Assert.Contains ("New Language is German", output);
		Assert.Contains ("Right Hand at 400,300 colour 0.1,0.1,1", output);
		
		output = Run ("");
		Assert.StartsWith ("Received no info in command line." + Environment.NewLine + Environment.NewLine + "New Language is French", output);
		File.Delete (file);
	}
	
	[Fact]
	public void ShowsWhatTheImportFileNames (){
		Engine.Frame ();
		string drawn = Drawn ();
		// One frame runs every Start. Each label sits 0.13 world units, 13 pixels, above its
		// point, so Main gauche at 600,300 has its label at 600,313; grey 0.7 marks optional
		// points.
		Assert.Contains ("Tête at 500,500 colour 0.1,0.1,1", drawn);
		Assert.Contains ("Halo at 500,450 colour 0.1,0.1,1", drawn);
		Assert.Contains ("Main gauche at 600,300 colour 0.7,0.7,0.7", drawn);
		Assert.Contains ("Pied droit at 450,100 colour 0.1,0.1,1", drawn);
		Assert.Contains ("Pied gauche at 550,100 colour 0.7,0.7,0.7", drawn);
		Assert.Contains ("Label at 600,313 colour 1,1,1 text Main gauche", drawn);
		Assert.DoesNotContain ("Right Hand", drawn);
		Assert.Equal (16, Engine.Draw ().Length);
		Assert.Equal ("Marche", importer.masterText.text);
	}
	
	[Fact]
	public void SwitchesLanguage (){
		Engine.Frame ();
		Assert.Equal ("Tête", master.myPoints[0].name);
		// Index 3 keeps its English name after the switch to French.
		Assert.Equal ("Right Hand", master.myPoints[3].name);
		Assert.Equal ("Mains", master.myCharts.myCharts[1].name);
		Assert.Equal ("Équilibre", master.myProtocols.myProtocols[0].name);
		Assert.Equal (new[]{"Tourner", "Zoomer"}, CameraControl.myself.buttonNames);
		Assert.Equal ("Vue", CameraControl.myself.modeString);
	}
	
	[Fact]
	public void AMissingLanguageFileChangesNothing (){
		Engine.Frame ();
		master.myLangImports[1] = "missing.txt";
		master.SetLang (1);
		Assert.Equal ("Tête", master.myPoints[0].name);
		Assert.Equal ("Vue", CameraControl.myself.modeString);
	}
	
	[Fact]
	public void ClickingSelectsAPointInRed (){
		Engine.Frame ();
		Engine.Frame ();
		// Pixel 500,500 becomes a ray from world 1,2, where Tête stands; a hit needs the ray
		// within 0.1 units, 10 pixels, of the point.
		Click (500, 500);
		string drawn = Drawn ();
		Assert.Contains ("Tête at 500,500 colour 1,0,0", drawn);
		Assert.Contains ("Halo at 500,500 colour 1,0,0", drawn);
		Assert.Contains ("Label at 500,513 colour 1,0,0 text Tête", drawn);
		// Choosing another point gives the first back its oldColor, and clicking the chosen point
		// again deselects it.
		Click (500, 450);
		Assert.Equal (Color.red, Script (2).renderer.material.color);
		Assert.Equal (Script (1).oldColor, Script (1).renderer.material.color);
		Assert.Equal (Script (1).oldColor, Script (1).myTextObject.renderer.material.color);
		Click (500, 450);
		Assert.Equal (Script (2).oldColor, Script (2).renderer.material.color);
	}
	
	[Fact]
	public void ClicksOnEmptySpaceOrWhileNamingChangeNothing (){
		Engine.Frame ();
		Engine.Frame ();
		Click (500, 500);
		// Pixel 50,50 maps to world -3.5,-2.5, where no point stands, so the selection stays.
		Click (50, 50);
		Assert.Equal (Color.red, Script (1).renderer.material.color);
		CameraControl.myself.naming = true;
		Click (500, 500);
		Assert.Equal (Color.red, Script (1).renderer.material.color);
	}
	
	[Fact]
	public void BuildsPointsFromTheDataOrderedById (){
		// Windows line endings, a stray single-space line and a final newline.
		master.ImportPoints (File.ReadAllText (Example.Data ("points.txt")).Replace ("\n", "\r\n") + "\r\n \r\n");
		// Right after the import, index 4 holds id 6; the frame below puts each id at index id -
		// 1.
		Assert.Equal (6, master.myPointScripts[4].id);
		Engine.Frame ();
		Assert.Equal (1, Script (1).transform.position.x);
		Assert.Equal (2, Script (1).transform.position.y);
		Assert.Equal ("Right Hand", Script (4).myName);
		for (int id = 1; id <= 6; id++) {
			Assert.Equal (id, Script (id).id);
			Assert.Same (master.myPoints[id - 1], Script (id).transform);
		}
	}
	
	[Fact]
	public void BuildsChartsAndProtocols (){
		// Charts with Windows line endings and a single-space line; one protocol slot more than protocols.
		master.myCharts.myText = new TextAsset (File.ReadAllText (Example.Data ("charts.txt")).Replace ("\n", "\r\n") + " ");
		master.myCharts.myNames = new TextAsset (File.ReadAllText (Example.Data ("charts-names.txt")).Replace ("\n", "\r\n"));
		master.myProtocols.myProtocols = new Transform[3];
		StartEmpty ();
		Assert.Equal ("Hands", master.myCharts.myCharts[1].name);
		Assert.Equal (new[]{2, 3}, master.myCharts.myChartScripts[1].myPoints);
		Assert.Equal ("Walking", master.myProtocols.myProtocols[1].name);
		Assert.Equal (new[]{4, 5}, master.myProtocols.myProtocolScripts[1].myPoints);
		// Detail 1 makes point 5 optional within this protocol.
		Assert.Equal (new[]{0, 1}, master.myProtocols.myProtocolScripts[1].myDetails);
	}
	
	[Fact]
	public void ShowsPointsFromCode (){
		StartEmpty ();
		// These calls take indices from 0, so index 0 is Head at world 1,2 and index 4 is Right
		// Foot.
		master.EnablePoints (new[]{0});
		master.EnablePoint (1);
		master.EnablePointOptional (2, false);
		master.EnablePointsOptional (new[]{3, 4}, new[]{true, false});
		Engine.Frame ();
		Engine.Frame ();
		string drawn = Drawn ();
		Assert.Contains ("Head at 500,500 colour 0.1,0.1,1", drawn);
		Assert.Contains ("Neck at 500,450 colour 0.1,0.1,1", drawn);
		Assert.Contains ("Left Hand at 600,300 colour 0.1,0.1,1", drawn);
		Assert.Contains ("Right Hand at 400,300 colour 0.7,0.7,0.7", drawn);
		Assert.Contains ("Label at 450,113 colour 1,1,1 text Right Foot", drawn);
		Assert.Equal (16, Engine.Draw ().Length);
	}
	
	[Fact]
	public void TheOptionalLabelTurnsGreyThenWhiteAgain (){
		StartEmpty ();
		master.EnablePointOptional (0, true);
		Engine.Frame ();
		Assert.Contains ("Label at 500,513 colour 0.7,0.7,0.7 text Head", Drawn ());
		Engine.Frame ();
		Assert.Contains ("Label at 500,513 colour 1,1,1 text Head", Drawn ());
	}
	
	[Fact]
	public void LabelsFollowTheirPoints (){
		Engine.Frame ();
		Transform camera = Camera.main.transform;
		camera.up = new Vector3 (1, 0, 0);
		camera.forward = new Vector3 (0, 1, 0);
		Transform label = Script (1).myTextObject;
		label.renderer.material.color = Color.blue;
		Engine.Frame ();
		// With camera up turned to +x, the label's 0.13 offset moves onto x: 1 + 0.13 = 1.13,
		// while y stays 2.
		Assert.Equal (1.13, label.position.x, 3);
		Assert.Equal (2, label.position.y);
		Assert.Equal (camera.forward, label.forward);
		// Each frame the label also faces along the camera and turns white again, overriding the
		// blue set above.
		Assert.Equal (Color.white, label.renderer.material.color);
	}
	
	[Fact]
	public void HidesAPoint (){
		Engine.Frame ();
		Script (1).TurnOff ();
		// After TurnOff the label tests false, and nothing is drawn at the point's pixel.
		Assert.False (Script (1).myTextObject);
		Assert.DoesNotContain ("Tête", Drawn ());
		Assert.DoesNotContain ("500,500", Drawn ());
	}
}
