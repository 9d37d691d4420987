/*
 * Shows how many of a product the player owns, read from SIS player data, inside a format string.
 */
using UnityEngine;
using SIS;
using TMPro;

namespace GarleLin
{
	public class ItemPreviewConsumableAmount : MonoBehaviour 
	{
		[SerializeField]
		private TextMeshProUGUI textMesh;

		[SerializeField]
		private string formatText;

		public void UpdateText(string productId)
		{
			int amt = DBManager.GetPlayerData(productId).AsInt;

			// formatText needs a {0} placeholder for the number to appear. For example, "x{0}"
			// with 3 gives "x3".
			textMesh.text = string.Format (formatText, amt.ToString());
		}
	}
}
