/*
 * NodeCanvas action that copies the integer value of a Core GameKit world variable into the SIS
 * funds for the named currency, then ends successfully.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using SIS;
using DarkTonic.CoreGameKit;

namespace GarleLin
{
	[Category("GarleLin")]
	public class SetFundsActionTask : ActionTask 
	{
		public BBParameter<string> worldVariableName;
		public BBParameter<string> currency;

		protected override void OnExecute ()
		{
			DBManager.SetFunds (currency.value, WorldVariableTracker.GetWorldVariable (worldVariableName.value).CurrentIntValue);
			// Always logs the coin balance, whichever currency was set.
			Debug.Log (DBManager.GetFunds ("Coins") + " coins");
			this.EndAction (true);
		}
	}
}
