/*
 * Moves this object between two parents on request. Each move resets local scale to one and places
 * the object at the local position set for that parent.
 */
using UnityEngine;

public class Reparenter : MonoBehaviour 
{
	public Transform parent;

	public Transform unparent;

	public Vector3 parentPos;

	public Vector3 unparentPos;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void Reparent()
	{
		gameObject.transform.parent = parent;

		// Assigning parent keeps the world transform, so scale and position are overwritten next,
		// making the result independent of where the object was before.
		gameObject.transform.localScale = Vector3.one;

		gameObject.transform.localPosition = parentPos;
	}

	public void Unparent()
	{
		gameObject.transform.parent = unparent;

		gameObject.transform.localScale = Vector3.one;

		gameObject.transform.localPosition = unparentPos;
	}
}
