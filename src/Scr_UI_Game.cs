/*
 * Drives the play-scene HUD. The gold label rereads the saved gold every second, and the camera
 * buttons switch among four camera objects, keeping one active and showing or hiding the control
 * panels to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_UI_Game : MonoBehaviour {

	public GameObject Cam1,Cam2,Cam3,Cam4,Panel_Cam,Panel_Control,Panel_ControlMove;
	public Text text_gold;
	// Use this for initialization
	void Start () {
		Panel_Cam.active = false;
		Panel_Control.active = true;

		text_gold.text = PlayerPrefs.GetFloat ("gold").ToString ();

		Invoke ("UPdateGold",1);
	}

	/// <summary>
	/// Reschedules itself, so gold added elsewhere, such as by the ad reward, shows within a
	/// second.
	/// </summary>
	public void UPdateGold(){
		
		text_gold.text = PlayerPrefs.GetFloat ("gold").ToString ();
		
		Invoke ("UPdateGold",1);
	}


	void FixedUpdate(){
	


	}

	public void Btn_Back(){
		Application.LoadLevel ("room_mode");
	}

	/// <summary>
	/// The side views hide both control panels; the top and default views bring them back.
	/// </summary>
	public void UI_BTN_CamearaR(){


		Cam1.active = false;
		Cam2.active = true;
		Cam3.active = false;
		Cam4.active = false;

		Panel_Cam.active = true;



		Panel_Control.active = false;
		Panel_ControlMove.active = false;


	}

	public void UI_BTN_CamearaL(){


		Cam1.active = false;
		Cam2.active = false;
		Cam3.active = true;
		Cam4.active = false;

		Panel_Cam.active = true;
	

		Panel_Control.active = false;
		Panel_ControlMove.active = false;


	}

	public void UI_BTN_CamearaT(){


		Cam1.active = false;
		Cam2.active = false;
		Cam3.active = false;
		Cam4.active = true;

		Panel_Cam.active = true;

		Panel_Control.active = true;
		Panel_ControlMove.active = true;



	}

	public void UI_BTN_CamearaBACK(){


		Cam1.active = true;
		Cam2.active = false;
		Cam3.active = false;
		Cam4.active = false;

		Panel_Cam.active = false;

		Panel_Control.active = true;
		Panel_ControlMove.active = true;

	}
}
