/*
 * Copies the serialized sortingOrder to the required Renderer at Start, and again in the editor
 * whenever an inspector value changes.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SetRendererSortingOrder : MonoBehaviour {

	[SerializeField]
	private int sortingOrder;
	// Use this for initialization

	void Start () {
		this.GetComponent<Renderer> ().sortingOrder = sortingOrder;
	}

	void OnValidate()
	{
		Start ();
	}
}
