/*
 * Status popup for one caught doll. Start turns on the matching bear, bunny or cat model, dresses
 * it with the body and face materials, fills the name and count texts, and passes a random
 * animation number to its Animator through SetInt. BTNDestroy closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_Show_Status : MonoBehaviour {


	public GameObject objBear,objBunny,objCat;

	public Text text_name,text_num;

	public string NameDoll;

	public int NumFace,NumBody;

	public  Animator animators;
	// Use this for initialization
	void Start () {


		if (NameDoll == "Bunny") {
			objBunny.active=true;
			// On each model, child 1 holds the body renderer at index 0 and the face renderer at
			// index 1.
			objBunny.transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().material = GameObject.Find("Stor_Texture").GetComponent<Scr_Texture>().bunny_texture[NumBody];
			objBunny.transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().material = GameObject.Find("Stor_Texture").GetComponent<Scr_Texture>().face_texture[NumFace];

			animators		=objBunny.transform.GetComponent<Animator>();


		} else if (NameDoll == "Bear") {
			objBear.active =true;
			objBear.transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().material = GameObject.Find("Stor_Texture").GetComponent<Scr_Texture>().bear_texture[NumBody];
			objBear.transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().material = GameObject.Find("Stor_Texture").GetComponent<Scr_Texture>().face_texture[NumFace];
			animators		=objBear.transform.GetComponent<Animator>();


		} else {
			objCat.active=true;
			objCat.transform.GetChild(1).GetChild(0).GetComponent<Renderer> ().material = GameObject.Find("Stor_Texture").GetComponent<Scr_Texture>().cat_texture[NumBody];
			objCat.transform.GetChild(1).GetChild(1).GetComponent<Renderer> ().material = GameObject.Find("Stor_Texture").GetComponent<Scr_Texture>().face_texture[NumFace];
			animators		=objCat.transform.GetComponent<Animator>();


		}


		text_name.text = NameDoll.ToString () + NumBody.ToString () + NumFace.ToString ();
		// With no saved key the count stays blank rather than showing 0.
		if (PlayerPrefs.HasKey (NameDoll.ToString () + NumBody.ToString () + "_" + NumFace.ToString ())) {
			text_num.text = PlayerPrefs.GetInt (NameDoll.ToString () + NumBody.ToString () + "_" + NumFace.ToString ()).ToString ();
		} else {
			text_num.text = "";
				}




		// The integer RandomRange excludes 20, so the animation value is 1 to 19.
		SetInt ("animation,"+Random.RandomRange(1,20).ToString());
	

	}



	/// <summary>
	/// Splits on comma or semicolon, so "animation,7" gives key animation and value 7. Input with
	/// no separator throws on paramArray[1], and a non-number throws in int.Parse. animators is set
	/// only in Start, so this must not run before it.
	/// </summary>
	public void SetInt(string parameter = "key,value")
	{
		// Be aware that the separators is a char array so we need single quotes 
		char[] delimiterChars = { ',', ';' };

		// Split the parameter
		var paramArray = parameter.Split(delimiterChars);

		string key = paramArray[0];

		// Parse the value to int
		int value = int.Parse(paramArray[1]);

		Debug.Log (key + " " + value);

		// Set the int in the animator
		animators.SetInteger(key, value);
	}


	public void BTNDestroy(){

	
		Destroy (this.gameObject);
	}
}
