/*
 * Drives a counter and its label through legacy UI Text, TextMeshPro or both, whichever references
 * are assigned. Any unassigned field is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using GarleLin;

using TMPro;

public class ItemCounter : MonoBehaviour {

	public Text counterText;
	public Text labelText;

	public TextMeshProUGUI counterTextMesh;
	public TextMeshProUGUI labelTextMesh;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void UpdateCounter(int newValue)
	{
		if (counterText != null)
		{
			// Adding an empty string turns the int into text, so 5 becomes "5".
			counterText.text = newValue + string.Empty;
		}

		if (counterTextMesh != null)
		{
			counterTextMesh.text = newValue + string.Empty;
		}
	}

	/// <summary>
	/// Labels are only shown or hidden here, never written.
	/// </summary>
	public void SetElementsActive(bool shouldShow)
	{
		if (counterText != null)
		{
			counterText.gameObject.SetActive(shouldShow);
		}
		
		if (counterTextMesh != null)
		{
			counterTextMesh.gameObject.SetActive(shouldShow);
		}

		if (labelText != null)
		{
			labelText.gameObject.SetActive(shouldShow);
		}

		if (labelTextMesh != null)
		{
			labelTextMesh.gameObject.SetActive(shouldShow);
		}

	}
}
