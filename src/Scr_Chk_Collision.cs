/*
 * Chk_Collision is true while a collider tagged Doll stays inside this trigger, and false after
 * one exits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_Chk_Collision : MonoBehaviour {

	public bool Chk_Collision;



	void OnTriggerStay(Collider other){

		if (other.gameObject.tag == "Doll") {
			Chk_Collision = true;
		} 


	}

	void OnTriggerExit (Collider other){

		if (other.gameObject.tag == "Doll") {
			Chk_Collision = false;
		}


	}


}
