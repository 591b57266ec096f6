/*
 * Shows the saved collection as a grid. Each page is one body number from 0 to 13, and getDoll
 * rebuilds 28 panels, one per face, marking which body-face pairs have a saved catch count.
 */
using UnityEngine;

public class Scr_Load_Collection : MonoBehaviour {
	public GameObject objview;
	public int pages;
	public GameObject btn_left,btn_right;
	public string doll_name;
	// Use this for initialization
	void Start () {
		pages = 0;

		btn_left.active = false;
		doll_name = "Bunny";

		getDoll ();
	}
	public void StartGame(){
		Application.LoadLevel ("room_mode");
	}
	public void Btn_DollName(string arg0){

		doll_name = arg0;

		pages = 0;

		btn_left.active = false;
		btn_right.active = true;
	
		getDoll();
	}
	public void Btn_Back(){

		Application.LoadLevel ("room_play");
	}
	public void Btn_LEFT(){
		if (pages > 0) {
			pages--;
			getDoll ();

			btn_right.active=true;

			if(pages==0){
				btn_left.active=false;
			}

		}


	}
	public void Btn_RIGHT(){
		// 13 is the last body index; the arrow buttons hide at each end of the range.
		if (pages < 13) {
			pages++;
			getDoll ();

			btn_left.active=true;

			if(pages==13){
				btn_right.active=false;
			}

		}
	}
	public void getDoll(){

		// Destroy takes effect at frame end, so for one frame the old and new panels exist
		// together.
		foreach (Transform child in objview.transform) {
			Destroy (child.gameObject);
		}



		for (int i = 0; i < 28; i++)
		{
			GameObject myObject = 
				(GameObject)Instantiate (Resources.Load("Panel_"+doll_name), 
				                         Vector3.zero, 
				                         Quaternion.identity);
			myObject.gameObject.transform.SetParent (objview.gameObject.transform);

			// Uses the same key format Scr_Doll writes; for example, Cat on page 2, panel 5 reads
			// "Cat2_5". Only whether the key exists matters here.
			if (PlayerPrefs.HasKey (doll_name + pages.ToString () + "_" + i.ToString ())) { 
				
				myObject.GetComponent<Scr_Load_Doll> ().num_body = pages;
				myObject.GetComponent<Scr_Load_Doll> ().num_face = i;
				myObject.GetComponent<Scr_Load_Doll> ().chk = true;

			} else {

				myObject.GetComponent<Scr_Load_Doll> ().num_body = pages;
				myObject.GetComponent<Scr_Load_Doll> ().num_face = i;
				myObject.GetComponent<Scr_Load_Doll> ().chk = false;
			
			}


			myObject.gameObject.transform.position = this.transform.position;
			myObject.gameObject.transform.localScale = new Vector3 (1, 1, 1);


		}
	
	}

}
