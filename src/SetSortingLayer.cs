/*
 * Applies the public sortingLayerName to this object's Renderer once, at Start.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {
	public string sortingLayerName;
	// Use this for initialization
	void Start () {
		this.GetComponent<Renderer> ().sortingLayerName = sortingLayerName;
	}
}
