using UnityEngine;

/// <summary>
/// Attached to the camera object; its Start and Update are empty.
/// </summary>
public class Scr_Camera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
