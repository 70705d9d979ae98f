using System;
using System.Linq;
using System.Text.RegularExpressions;
using Firebase.Analytics;

namespace Lanbenex.MarketingSDK.Production.Analytics
{
	public partial class FirebaseAnalyticsPlatform
	{
		private const int FirebaseNameMaxLength = 40;

		private bool _isSDKReady;

		/// <summary>
		/// Firebase takes event names of at most 40 letters, digits and underscores: any other
		/// character becomes an underscore and a longer name is cut, so "Ad Shown!" becomes "Ad_Shown_".
		/// </summary>
		private static string getFirebaseAcceptableKey(string key)
		{
			string acceptable = Regex.Replace(key, "[^A-Za-z0-9_]", "_");
			return acceptable.Length > FirebaseNameMaxLength ? acceptable.Substring(0, FirebaseNameMaxLength) : acceptable;
		}

		/// <summary>
		/// Firebase parameters hold a whole number, a real number or text: integers go as long,
		/// fractions as double and anything else as its text.
		/// </summary>
		private static Parameter[] ConvertParams(Tuple<string, object>[] parameters)
		{
			return (parameters ?? new Tuple<string, object>[0]).Select(parameter => parameter.Item2 switch
			{
				int or long or short or byte => new Parameter(parameter.Item1, Convert.ToInt64(parameter.Item2)),
				float or double or decimal => new Parameter(parameter.Item1, Convert.ToDouble(parameter.Item2)),
				_ => new Parameter(parameter.Item1, parameter.Item2?.ToString() ?? string.Empty)
			}).ToArray();
		}
	}
}
