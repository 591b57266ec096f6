using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows interstitial and rewarded videos and opens or closes the reward panel.
/// </summary>
public class Scr_LoadAds : MonoBehaviour {

	public static int Ads_num;
	public GameObject Panel_Reward;
	void Start () {



		if (!Advertisement.isInitialized) {
		

			if (Application.platform == RuntimePlatform.Android) {

				Advertisement.Initialize ("YOUR_ANDROID_GAME_ID");
			} 
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{ 
			
				Advertisement.Initialize ("YOUR_IOS_GAME_ID");
			}

		
		}

		if (Application.loadedLevelName=="room_load") {

			// The loading room moves on to room_play after 10 seconds.
			Invoke ("goto_roomplay",10);

		} else {

			Panel_Reward.active = false;
		}


	

	}



	/// <summary>
	/// Ads_num rises by one per call and resets after a shown video, so the video shows on every
	/// fifth call.
	/// </summary>
	public void Show_Ads_popup(){
	
		Ads_num++;
		Debug.Log("ADS_Unity");

		if ((Ads_num % 5)==0) {

			if (Advertisement.IsReady("video"))
			{

				Advertisement.Show("video");
				Ads_num=0;
			}
		
		}


	}


	public void Show_Ads_reward(){
		


		if (Advertisement.IsReady ("rewardedVideo")) {


			Advertisement.Show("rewardedVideo");

			
		}



		// Grants 100 gold and starts a 300 second cooldown whether or not the video was ready.
		PlayerPrefs.SetFloat ("gold", (PlayerPrefs.GetFloat ("gold") + 100));

		Scr_BtnReward.Time_Reward = 300;

		Panel_Reward.active = false;

	}



	public void Show_Panel_Reward(){

		Panel_Reward.active = true;

	}

	public void Show_Ads_cancel(){

		Panel_Reward.active = false;

	}




	public void goto_roomplay(){
	
		Application.LoadLevel ("room_play");

	}



	// Update is called once per frame
	void Update () {
	
	}
}
