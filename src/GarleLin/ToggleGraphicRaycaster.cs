/*
 * PlayMaker action that turns the GraphicRaycaster on a UI object on or off, blocking or restoring
 * its pointer input, and finishes at once. It does nothing if the object has no raycaster.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

namespace GarleLin
{
	[ActionCategory("GarleLin")]
	public class ToggleGraphicRaycaster : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(GraphicRaycaster))]
		public FsmGameObject uiObject;

		public FsmBool shouldDisable;

		public override void Reset ()
		{
			
		}

		public override void OnEnter ()
		{
			GraphicRaycaster gr = uiObject.Value.GetComponent<GraphicRaycaster>();

			if (gr != null)
			{
				// shouldDisable true sets enabled to false.
				gr.enabled = !shouldDisable.Value;
			}

			Finish ();
		}
	}
}
