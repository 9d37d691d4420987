using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Scene link to the shop's FSM and the colour for prices the player cannot afford.
/// </summary>
public class ShopLink : MonoBehaviour
{
	public PlayMakerFSM shopFsm;

	public Color insuffFundsColor;
}
