/*
 * Fills one collection panel. An uncaught pair (chk false) shows black materials and only its
 * code, while a caught pair shows its body and face materials and saved count. Pressing a caught
 * panel opens a status popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_Load_Doll : MonoBehaviour {

	public string NameObj;
	public GameObject objbody,objface;
	public bool chk;
	public int num_body,num_face;

	public Text txt_code,txt_num;
	// Use this for initialization
	void Start () {

		// Scr_Load_Collection sets chk, num_body and num_face right after Instantiate, before this
		// Start runs.
		if (!chk) {
			objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().black;

			objface.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().black;

			// The code text joins name, body and face with no separator; for example, Bunny, body
			// 3, face 7 gives "Bunny37".
			txt_code.text = NameObj.ToString () + num_body.ToString () + num_face.ToString ();





		} else {


			// NameObj comes from the panel prefab; any value but Bunny or Cat is read and drawn as
			// Bear.
			if (NameObj == "Bunny") {
				txt_num.text = PlayerPrefs.GetInt ("Bunny" + num_body.ToString () + "_" + num_face.ToString ()).ToString ();
				txt_code.text = "Bunny" + num_body.ToString () + num_face.ToString ();

				objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().bunny_texture [num_body];

			} else if (NameObj == "Cat") {
				txt_num.text = PlayerPrefs.GetInt ("Cat" + num_body.ToString () + "_" + num_face.ToString ()).ToString ();
				txt_code.text = "Cat" + num_body.ToString () + num_face.ToString ();

				objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().cat_texture [num_body];

			} else {
				txt_num.text = PlayerPrefs.GetInt ("Bear" + num_body.ToString () + "_" + num_face.ToString ()).ToString ();
				txt_code.text = "Bear" + num_body.ToString () + num_face.ToString ();

				objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().bear_texture [num_body];

			}

			objface.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().face_texture [num_face];
				}

	}

	public void Btn_ShowDoll(){

		// The popup is parented to Canvas, which raises its child count, so this limit also bounds
		// how many popups can pile up.
		if (GameObject.Find ("Canvas").transform.GetChildCount () < 3) {

			if (chk) {
			
				GameObject myObject = 
					(GameObject)Instantiate (Resources.Load ("Panel_Show_Status"), 
				                         Vector3.zero, 
				                         Quaternion.identity);
				myObject.gameObject.transform.SetParent (GameObject.Find ("Canvas").gameObject.transform);

				myObject.gameObject.transform.position = GameObject.Find ("Canvas").gameObject.transform.position;
				myObject.gameObject.transform.localScale = new Vector3 (1, 1, 1);

				// Scr_Show_Status reads these fields in its Start, which runs after this method
				// returns, so they are in place in time.
				myObject.gameObject.transform.GetComponent<Scr_Show_Status> ().NameDoll = NameObj;
				myObject.gameObject.transform.GetComponent<Scr_Show_Status> ().NumBody = num_body;
				myObject.gameObject.transform.GetComponent<Scr_Show_Status> ().NumFace = num_face;
			}


		}


	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
