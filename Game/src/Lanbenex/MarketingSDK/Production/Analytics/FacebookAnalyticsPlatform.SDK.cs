using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
	public partial class FacebookAnalyticsPlatform
	{
		private bool _isSDKReady;

		/// <summary>
		/// The game pauses while Facebook's own screens cover it.
		/// </summary>
		private void OnHideUnity(bool isGameShown)
		{
			Time.timeScale = isGameShown ? 1f : 0f;
		}

		/// <summary>
		/// Facebook takes the parameters as a dictionary; a repeated name keeps its last value.
		/// </summary>
		private static Dictionary<string, object> ConvertParams(Tuple<string, object>[] parameters)
		{
			if (parameters == null)
			{
				return null;
			}
			var result = new Dictionary<string, object>();
			foreach (var parameter in parameters)
			{
				result[parameter.Item1] = parameter.Item2;
			}
			return result;
		}
	}
}
