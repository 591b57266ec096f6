/*
 * Runs the main room: it seeds 500 gold on first run, opens a store page on mobile, and shows the
 * loading panel before loading the collection scene.
 */
using UnityEngine;

public class Scr_Rm_Play : MonoBehaviour {

	public GameObject Panel_load;
	// Use this for initialization
	void Start () {

		// Gold is stored as a float.
		if (!PlayerPrefs.HasKey ("gold")) {

			PlayerPrefs.SetFloat ("gold", 500);


		}

	}



	public void LinkVote(){
		
		if (Application.platform == RuntimePlatform.Android) {
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.seltanor.clawhaha");
			
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.seltanor.clawhaha");
		}

	}

		public void GotoStart(){

		Panel_load.active=true;

		// Invoke finds the method by its name, so room_collection must keep that name.
		Invoke ("room_collection",1);
	
	
	}


	public void room_collection(){
	

		Application.LoadLevel ("room_collection");


	}


}
