using UnityEngine;

/// <summary>
/// Holds shared materials, indexed by the body and face numbers used across the game.
/// </summary>
public class Scr_Texture : MonoBehaviour {
	public Material[] face_texture,bunny_texture,cat_texture,bear_texture;

	public Material black;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
