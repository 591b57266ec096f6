/*
 * Counts the static Time_Reward down once a second through a self-rescheduling Invoke and shows
 * it; the reward button opens the reward panel only at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_BtnReward : MonoBehaviour {

	public static int Time_Reward;
	public Text text_time;

	// Use this for initialization
	void Start () {

		Invoke ("delTime",1);
	}

	public void delTime(){


		if (Time_Reward > 0) {
		
			Time_Reward--;
		}


		Invoke ("delTime",1);

		text_time.text = Time_Reward.ToString ();
	}

	public void Btn_Ads_reward(){

		if (Time_Reward <= 0) {

			GameObject.Find ("ADS_Unity").transform.GetComponent<Scr_LoadAds>().Show_Panel_Reward();





		}


	}

}
