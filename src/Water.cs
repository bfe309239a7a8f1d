/*
 * Cycles the material's _BumpMap through the first 32 entries of tex, 32 per second.
 */
using UnityEngine;

public class Water : MonoBehaviour {
	
	public Texture[] tex;
	
	void Start () {
	}
	
	void Update () {
		int i = (int)(Time.time * 32f) % 32;
		GetComponent<Renderer>().material.SetTexture("_BumpMap",tex[i]);
	}
}
