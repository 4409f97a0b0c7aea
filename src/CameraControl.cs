/*
 * Holds the camera's button names and mode label for each language; Start puts the instance in the
 * static myself, which stays null until a frame runs.
 */
using UnityEngine;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	
	public bool naming;
	public string[] buttonNames;
	public string modeString;
	public string[] frenchButtons;
	public string frenchMode;
	public string[] germanButtons;
	public string germanMode;
	public string[] portugueseButtons;
	public string portugueseMode;
	public string[] spanishButtons;
	public string spanishMode;
	public static CameraControl myself;
	
	public void Start (){
		myself = this;
	}
}
