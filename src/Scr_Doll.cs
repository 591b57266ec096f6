/*
 * Gives a spawned doll a random tilt and a random body and face material, picked from ranges set
 * by the saved map. When the doll touches a trigger tagged Hold, it adds one to the saved catch
 * count for that doll kind, body and face, then destroys the doll.
 */
using UnityEngine;

public class Scr_Doll : MonoBehaviour {

	public string NameObj;
	public GameObject objbody,objface;
	public int NumFace,NumBody;
	public string map;

	public GameObject mainObj;

	void Awake(){


		// Random tilt of 0 to 44 degrees and heading of 0 to 359 on each spawn.
		mainObj.transform.localRotation = Quaternion.Euler(new Vector3(Random.RandomRange(0,45),Random.RandomRange(0,360),0));

	}

	// Use this for initialization
	void Start () {

	


		// Scr_Mode writes the map before the play scene loads; with no saved value the first map's
		// ranges apply.
		if (PlayerPrefs.HasKey ("map")) {

			map = PlayerPrefs.GetString ("map");

		} else {
		
			map = "land1";
		}

	

		// A map value outside land1 to land5 leaves NumBody and NumFace at their inspector values.
		if (map == "land1") {

		
			// The integer RandomRange excludes its upper bound, so land1 bodies are 0 to 2, and
			// faces are 0 to 27 on each listed map.
			NumBody = Random.RandomRange (0, 3);
			NumFace = Random.RandomRange (0, 28);
		
		} else if (map == "land2") {

			NumBody = Random.RandomRange (3, 5);
			NumFace = Random.RandomRange (0, 28);

		} else if (map == "land3") {

			NumBody = Random.RandomRange (5, 8);
			NumFace = Random.RandomRange (0, 28);

		} else if (map == "land4") {

			NumBody = Random.RandomRange (8, 11);
			NumFace = Random.RandomRange (0, 28);

		} else if (map == "land5") {

			// land5 draws from the whole body range 0 to 13, the same span Scr_Load_Collection
			// pages through.
			NumBody = Random.RandomRange (0, 14);
			NumFace = Random.RandomRange (0, 28);

		}


			// Any NameObj other than Bunny or Cat takes a bear body, and NumBody indexes straight
			// into the chosen array.
			if (NameObj == "Bunny") {
				objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().bunny_texture [NumBody];

			} else if (NameObj == "Cat") {
				objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().cat_texture [NumBody];

			} else {
				objbody.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().bear_texture [NumBody];

			}

			objface.GetComponent<Renderer> ().material = GameObject.Find ("Stor_Texture").GetComponent<Scr_Texture> ().face_texture [NumFace];
		
	}


		





	void OnTriggerEnter(Collider other){
	
		if (other.gameObject.tag == "Hold") {



			// The key puts "_" between body and face, so body 1, face 12 ("Cat1_12") and body 11,
			// face 2 ("Cat11_2") are counted apart.
			if (PlayerPrefs.HasKey (NameObj.ToString () + NumBody.ToString () + "_" + NumFace.ToString ())) {

				int setInt = PlayerPrefs.GetInt (NameObj.ToString () + NumBody.ToString () + "_" + NumFace.ToString ());
				PlayerPrefs.SetInt (NameObj.ToString () + NumBody.ToString () + "_" + NumFace.ToString (), setInt + 1);

			} else {

				PlayerPrefs.SetInt (NameObj.ToString () + NumBody.ToString () + "_" + NumFace.ToString (), 1);


			}

			// Destroys mainObj, the doll root, rather than only the object carrying this script.
			Destroy (mainObj.gameObject);
		
		}


	

	}
}
