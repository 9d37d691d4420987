/*
 * Writes the description of the IAPObject stored under productId into a TextMeshPro label. The id
 * must be a key of IAPObjects.
 */
using UnityEngine;
using SIS;
using TMPro;

namespace GarleLin
{
	public class ItemPreviewDescription : MonoBehaviour 
	{
		[SerializeField]
		private TextMeshProUGUI textMesh;

		public void UpdateText(string productId)
		{
			textMesh.text = IAPManager.GetInstance().IAPObjects[productId].description;
		}
	}
}
