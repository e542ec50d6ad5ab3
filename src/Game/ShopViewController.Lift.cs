using System;
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Stands in for the shop view controller (Game/ShopViewController.cs) while that file is out of
	/// the build: only what the tap-and-hold lift (LocalBoardModeHandler) calls. The shop issue
	/// deletes this file when it brings ShopViewController.cs in. Opening the shop is reported
	/// loudly and does not stop the lift.
	/// </summary>
	public class ShopViewController
	{
		public static void Present(ShopViewController controller, ViewPresentation type)
		{
			Debug.LogException(new NotImplementedException("shop"));
		}
	}
}
