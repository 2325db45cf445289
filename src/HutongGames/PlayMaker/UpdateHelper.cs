/*
 * Offers a SetDirty method for an Fsm; its body is empty.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Object = UnityEngine.Object;

	
namespace HutongGames.PlayMaker
{
	public class UpdateHelper
	{

		public static void SetDirty(Fsm fsm)
		{
		}
	}
}
