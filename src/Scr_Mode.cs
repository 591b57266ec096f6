using UnityEngine;

public class Scr_Mode : MonoBehaviour {

	public GameObject Panel_load;
	// Use this for initialization
	void Start () {
	
	}

	public void Btn_Back(){
		Panel_load.active = true;
		Application.LoadLevel ("room_collection");


	}

	/// <summary>
	/// Saves the chosen map for Scr_Doll; every map loads the same room_land1 scene.
	/// </summary>
	public void Btn_Map(string arg0){
		Panel_load.active = true;

		PlayerPrefs.SetString ("map", arg0);

		Application.LoadLevel ("room_land1");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
