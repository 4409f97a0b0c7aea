/*
 * A selectable marker. CreatePoint places it from integer coordinates, and TurnOn or
 * TurnOnOptional colours it and its child renderers. PointControl's click loop calls
 * CheckClickFast on every visible point before CheckClick, so the shared PointControl.toWhite flag
 * is set when the toggling pass runs. Update keeps the label attached by PointControl facing the
 * camera.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Point : MonoBehaviour {
	public float xSpot;
	public float ySpot;
	public int myType;
	public int id;
	public Color oldColor;
	public string myName = string.Empty;
	public Transform myTextObject;
	
	public void Update (){
		if(myTextObject){
			// Looking at a spot ahead along the camera's forward axis turns the label the same way
			// as the camera. The label is then kept 0.13 units above the point along the camera's
			// up axis.
			myTextObject.LookAt(myTextObject.position + Camera.main.transform.forward);
			myTextObject.position = transform.position + (Camera.main.transform.up * 0.13f);
			// Any label colour other than red is reset to white each frame, so only the selected
			// state stays visible on the label.
			if(myTextObject.renderer.material.color != Color.red)
				myTextObject.renderer.material.color = Color.white;
		}
	}

	public void CreatePoint (int newID, int newX, int newY, int newType, string newName){
		xSpot = newX;
		ySpot = newY;
		myType = newType;
		myName = newName;
		// 300 input units make one world unit, and both axes are inverted: x 600 gives 0 and y 300
		// gives 3.
		float xDisplay = (-xSpot / 300) + 2;
		Vector3 newPos = transform.position;
		newPos.x = xDisplay;
		transform.position = newPos;
		float yDisplay = (-ySpot / 300) + 4;
		newPos = transform.position;
		newPos.y = yDisplay;
		transform.position = newPos;
		transform.name = myName;
		id = newID;
	}
	public void TurnOn (){
		Color showCol = Color.blue;
		showCol.r = .1f;
		showCol.g = .1f;
		showCol.b = 1f;
		renderer.enabled = true;
		foreach(Transform myKids in transform){
			myKids.renderer.enabled = true;
			myKids.renderer.material.color = showCol;
		}
		renderer.material.color = showCol;
		// CheckClick restores oldColor when the point is deselected.
		oldColor = showCol;
	}
	
	public IEnumerator TurnOnOptional (){
		Color onColor = new Color();
		onColor.r = .7f;
		onColor.g = .7f;
		onColor.b = .7f;
		renderer.enabled = true;
		foreach(Transform myKids in transform){
			myKids.renderer.enabled = true;
			myKids.renderer.material.color = onColor;
		}
		renderer.material.color = onColor;
		yield return null;
		myTextObject.renderer.material.color = onColor;
		oldColor = onColor;
	}
	
	public void TurnOff (){
		renderer.enabled = false;
		foreach(Transform myKids in transform){
			myKids.renderer.enabled = false;
		}
		Destroy(myTextObject.gameObject);
	}

	public bool CheckClick (){
		Ray toWhere = Camera.main.ScreenPointToRay(Input.mousePosition);
		bool clicked = false;
		if(renderer.bounds.IntersectRay(toWhere))
			clicked = true;
		foreach(Transform myKids in transform){
			if(myKids.renderer.bounds.IntersectRay(toWhere))
				clicked = true;
		}
		// A hit toggles the point. If it is red, it turns back to oldColor and returns false;
		// otherwise it turns red and returns true.
		if(clicked){
			bool selected = false;
			if(renderer.material.color == Color.red)
				selected = true;
			if(!selected){
				renderer.material.color = Color.red;
				foreach(Transform colorKids in transform){
			 		colorKids.renderer.material.color = Color.red;
				}
				myTextObject.renderer.material.color = Color.red;
				return true;
			}else{
				renderer.material.color = oldColor;
				foreach(Transform colorKids in transform){
					colorKids.renderer.material.color = oldColor;
				}
				myTextObject.renderer.material.color = oldColor;
				return false;
			}
		}else{
			//unhighlight all things
			if(PointControl.toWhite)
			{
				// Missed points are reset only when another point was hit on this click, so
				// clicking empty space keeps the current selection.
				renderer.material.color = oldColor;
				foreach(Transform colorKids in transform){
					colorKids.renderer.material.color = oldColor;
				}
				myTextObject.renderer.material.color = oldColor;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Runs the same bounds test without touching colours and returns at the first hit.
	/// </summary>
	public bool CheckClickFast (){
		Ray toWhere = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(renderer.bounds.IntersectRay(toWhere))
			return true;
		foreach(Transform myKids in transform){
			if(myKids.renderer.bounds.IntersectRay(toWhere))
				return true;
		}
		return false;
	}
}
