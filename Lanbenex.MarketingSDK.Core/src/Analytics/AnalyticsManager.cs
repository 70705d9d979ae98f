/*
 * Sends the game's analytics calls to a set of analytics platform objects that are created by
 * reflection from the configured type names. When no names are configured, a single dummy platform
 * is used instead. Initialize must run first. It builds the platform array and a table that pairs
 * each platform with an AnalyticsCacher, wires up each platform's initialize-finished event,
 * starts each platform and records first-session data. After that, every Log method walks the
 * array and, for each platform, either calls it straight away when IsInitialized is true or stores
 * the call in that platform's cacher. When a platform later raises OnInitializeFinished, its
 * cacher's stored requests are replayed onto it.
 */
using System;
using System.Collections.Generic;
using Lanbenex.MarketingSDK.Core.Ads;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Analytics
{
    /// <summary>
    /// The logging methods check analyticsPlatforms for null. Calls made before Initialize has
    /// built the array therefore do nothing and are not stored in any cacher.
    /// </summary>
    public class AnalyticsManager : ManagerBase
    {
        #region Private variables

        // Dummy analytics platform type name
        private const string DummyPlatformTypeName = "Lanbenex.MarketingSDK.Dummy.Analytics.DummyAnalyticsPlatform";

        // First_session event name.
        private const string FirstSessionEventName = "FirstSession";
        // First_session time key.
        private const string FirstSessionStartTimeUserPropertyKey = "FirstSessionStartTime";

        // Analytics platforms
        private AnalyticsPlatformBase[] analyticsPlatforms;
        /// <summary>
        /// Keyed by platform instance, with one cacher for each entry of analyticsPlatforms. The
        /// shown base class does not override Equals or GetHashCode, so keys compare by reference
        /// unless a subclass changes that.
        /// </summary>
        private Dictionary<AnalyticsPlatformBase, AnalyticsCacher> _analyticsCacherTable;

        private bool _isFirstSession;
        #endregion
        
        #region Public properties

        /// <summary>
        /// Counts the cacher table rather than the array; both get one entry per created platform.
        /// The result is 0 before Initialize and, for example, 2 after two distinct types were
        /// configured.
        /// </summary>
        public int PlatformCount => (_analyticsCacherTable != null) ? _analyticsCacherTable.Count : 0;

        #endregion
        #region Public methods
        /// <summary>
        /// Works in three stages: choose the platform types, create and start one platform per
        /// type, then subscribe to data-sharing changes. dataSharable goes to every platform's
        /// Initialize, and firstSessionTime becomes a user property on each platform. Each call
        /// builds a new array and a new table, replacing any earlier ones.
        /// </summary>
        public override void Initialize(bool dataSharable, bool isFirstSession, DateTime firstSessionTime)
        {
            _isFirstSession = isFirstSession;
            HashSet<Type> analyticsPlatformTypeHash = null;
            
            // Get Analytics platform type from settings
            Type[] analyticsPlatformTypes = null;
            // A null or empty name list falls back to the dummy type, so one platform is still
            // attempted with no configuration at all.
            if (servicesSettings.analyticsPlatformTypeNames == null
                || servicesSettings.analyticsPlatformTypeNames.Length == 0)
            {
                List<Type> analyticsPlatformTypeList = new List<Type>();
                analyticsPlatformTypeList.Add(GetPlatformType(DummyPlatformTypeName));
                analyticsPlatformTypes = analyticsPlatformTypeList.ToArray();
            }
            else
            {
                // The set drops names that resolve to a Type already seen. Configuring A, B, A
                // yields two platforms, and the warning is logged once, for the second A.
                analyticsPlatformTypeHash = new HashSet<Type>();
                foreach(string typeName in servicesSettings.analyticsPlatformTypeNames)
                {
                    Type parsedType = GetPlatformType(typeName);
                    if (analyticsPlatformTypeHash.Contains(parsedType))
                    {
                        Debug.LogWarning("[AnalyticsManager][Initialize] analytics platform config contain duplicated platform type name");
                    }
                    analyticsPlatformTypeHash.Add(parsedType);
                }
                // The array takes the set's enumeration order, which HashSet does not promise to
                // match the configured order. That array order is the platformIndex used by
                // GetPlatformID and GetPlatformInitializeStatus.
                analyticsPlatformTypes = new Type[analyticsPlatformTypeHash.Count];
                analyticsPlatformTypeHash.CopyTo(analyticsPlatformTypes);
            }
            if (analyticsPlatformTypes != null && analyticsPlatformTypes.Length > 0)
            {
                Debug.Log($"[AnalyticsManager][Initialize] available analytics platform count;{analyticsPlatformTypes.Length}");

                // The array and the table are created here. Until this point the Log methods see a
                // null array and return without doing anything.
                analyticsPlatforms = new AnalyticsPlatformBase[analyticsPlatformTypes.Length];
                _analyticsCacherTable = new Dictionary<AnalyticsPlatformBase, AnalyticsCacher>();
                
                for (int i = 0; i < analyticsPlatformTypes.Length; ++i)
                {
                    // Activator.CreateInstance needs a constructor it can call with no arguments.
                    // The cast throws InvalidCastException if the type does not derive from
                    // AnalyticsPlatformBase.
                    AnalyticsPlatformBase analyticsPlatform =
                        (AnalyticsPlatformBase)Activator.CreateInstance(analyticsPlatformTypes[i]);
                    analyticsPlatforms[i] = analyticsPlatform;
                    // The handler is attached, and the cacher stored, before the platform's
                    // Initialize runs. A platform that finishes synchronously inside Initialize
                    // raises the event at once, and the handler reads the table for that platform.
                    // The lambda captures the loop-local variable, so each handler receives its
                    // own platform.
                    analyticsPlatform.OnInitializeFinished += () => AnalyticsPlatform_OnInitializeFinished(analyticsPlatform);
                    // Create analytics cacher
                    AnalyticsCacher analyticsCacher = new AnalyticsCacher();
                    // Every created platform gets a cacher. Each Log
                    // method indexes this table for any platform whose IsInitialized is false, and
                    // a missing entry would throw KeyNotFoundException.
                    _analyticsCacherTable[analyticsPlatform] = analyticsCacher;

                    // Every platform created from the settings is initialized. A platform sets its
                    // PlatformID while it initializes, so the ID can't choose which ones start.
                    {
                        Debug.Log($"[AnalyticsManager][Initialize] analytics platform available; platform index; {i}");
                        // MonoHandler and Settings are assigned before Initialize so the platform
                        // already has them while it starts.
                        analyticsPlatform.MonoHandler = this;
                        analyticsPlatform.Settings = MarketingSDK.Settings;
                        // Initialize analytics platform
                        analyticsPlatform.Initialize(dataSharable);

                        // Set first session user property
                        analyticsPlatform.SetUserProperty(FirstSessionStartTimeUserPropertyKey,
                            firstSessionTime.ToUniversalTime().ToString("yyyy-MM-dd-HH:mm:ss"));

                        // Log first session event only if this is the first session
                        if (isFirstSession == true)
                        {
                            // This event and the user property above are sent straight to the
                            // platform. They do not pass through the IsInitialized check or the
                            // cacher that the public Log methods use. The property value is the
                            // UTC time formatted as year-month-day, a dash, then 24-hour
                            // hour:minute:second.
                            analyticsPlatform.LogGenericEvent(FirstSessionEventName);
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("[AnalyticsManager][Initialize] no analytics platform available;");
            }

            // Registered after the array is filled, so the listener walks the platforms created in
            // this call. Every Initialize call registers OnDataSharableChanged once more.
            DataSharableUtility.AddListener(OnDataSharableChanged);
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// Runs each time this platform raises OnInitializeFinished. It finds the platform's cacher
        /// and replays only when requests holds something. A null or empty request list skips both
        /// the replay and the log line.
        /// </summary>
        private void AnalyticsPlatform_OnInitializeFinished(AnalyticsPlatformBase analyticsPlatform)
        {
            // Get analytics cacher
            AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatform];
            // Log cached analytics
            if (analyticsCacher.requests != null && analyticsCacher.requests.Count > 0)
            {
                Debug.Log(
                    $"[AnalyticsManager][AnalyticsPlatform_OnInitializeFinished] cached analytics count; {analyticsCacher.requests.Count}");
                analyticsCacher.ApplyCachedDataToPlatform(analyticsPlatform);
            }
        }

        /// <summary>
        /// Every created platform is told about the change.
        /// </summary>
        protected override void OnDataSharableChanged(bool dataSharable)
        {
            // Each platform in the array is notified, in the same order the Log methods use.
            // IsInitialized is not checked, so platforms that are still starting are told as well.
            for (int i = 0; i < analyticsPlatforms.Length; ++i)
            {
                // Notify analytics platform of confirmation change
                analyticsPlatforms[i].DataSharableChanged(dataSharable);
            }
        }

        /// <summary>
        /// Every pause and resume goes to all platforms, whether they are initialized or not. Pause
        /// notifications are never cached.
        /// </summary>
        public override void OnApplicationPause(bool pause)
        {
			for (int i = 0; i < analyticsPlatforms.Length; ++i)
			{
				// Notify analytics platform of pause
				analyticsPlatforms[i].OnApplicationPause(pause);
			}
        }
        #endregion
        #region Public methods

        /// <summary>
        /// With two platforms, index 0 or 1 returns that platform's PlatformID. An index of -1 or 2
        /// logs a warning and returns null.
        /// </summary>
        public string GetPlatformID(int platformIndex)
        {
            if (platformIndex >= 0 && platformIndex < analyticsPlatforms.Length)
            {
                return analyticsPlatforms[platformIndex].PlatformID;
            }
            Debug.LogWarning(
                $"[AnalyticsManager][GetPlatformID] platformIndex is out of range; platformIndex; {platformIndex}; analyticsPlatformCount; {analyticsPlatforms.Length}");
            return null;
        }

        /// <summary>
        /// Uses the same bounds rule as GetPlatformID. An out-of-range index returns false, which a
        /// caller can't tell apart from a platform that has not finished starting.
        /// </summary>
        public bool GetPlatformInitializeStatus(int platformIndex)
        {
            if(platformIndex >= 0 && platformIndex < analyticsPlatforms.Length)
            {
                return analyticsPlatforms[platformIndex].IsInitialized;
            }
            Debug.LogWarning(
                $"[AnalyticsManager][GetPlatformInitializeStatus] platformIndex is out of range; platformIndex; {platformIndex}; analyticsPlatformCount; {analyticsPlatforms.Length}");
            return false;
        }

        /// <summary>
        /// Unlike the Log methods, this sends the property to every platform whether or not it is
        /// initialized, and nothing is cached.
        /// </summary>
        public void SetUserProperty(string propertyName, string value)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    analyticsPlatforms[i].SetUserProperty(propertyName, value);
                }
            }
        }

        /// <summary>
        /// This is the routing rule every Log method below repeats. Each platform receives the call
        /// now if IsInitialized is true; otherwise the call is stored in that platform's cacher.
        /// One call can therefore reach some platforms immediately and others only after they
        /// finish starting.
        /// </summary>
        public void LogGenericEvent(string key)
        {
            if (analyticsPlatforms != null)
            {
                for(int i = 0; i < analyticsPlatforms.Length; ++i)
                {
					if (analyticsPlatforms[i].IsInitialized == true)
					{
						// Log generic event with analytics platform
						analyticsPlatforms[i].LogGenericEvent(key);
					}
					else
					{
						// Initialize stored a cacher for every platform it put in the array, so
						// this indexer lookup finds an entry.
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogGenericEvent(key);
					}
				}
			}
        }

        /// <summary>
        /// parameters is passed on as given, including null, to either the platform or its cacher.
        /// The platform's params parameter receives this same array.
        /// </summary>
        public void LogGenericEventWithParams(string key, Tuple<string, object>[] parameters)
        {
            if (analyticsPlatforms != null)
            {
                for(int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
						analyticsPlatforms[i].LogGenericEventWithParams(key, parameters);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogGenericEventWithParams(key, parameters);
					}
				}
            }
        }

		/// <summary>
		/// These overloads wrap name/value pairs into a Tuple array in argument order, then use the
		/// array overload's routing. For example, ("Score", 10) becomes a one-element array holding
		/// (Score, 10).
		/// </summary>
		public void LogGenericEventWithParams(string key, string parameterName, object parameterValue)
		{
			LogGenericEventWithParams(key, new Tuple<string, object>[] { new Tuple<string, object>(parameterName, parameterValue) });
		}

		/// <summary>
		/// Two pairs become a two-element array, with the first pair at index 0.
		/// </summary>
		public void LogGenericEventWithParams(string key, string parameterName_1, object parameterValue_1, string parameterName_2, object parameterValue_2)
		{
			LogGenericEventWithParams(
					key,
					new Tuple<string, object>[]
					{
						new Tuple<string, object>(parameterName_1, parameterValue_1),
						new Tuple<string, object>(parameterName_2, parameterValue_2)
					}
				);
		}

		/// <summary>
		/// Three pairs become a three-element array, in argument order.
		/// </summary>
		public void LogGenericEventWithParams(string key, string parameterName_1, object parameterValue_1, string parameterName_2, object parameterValue_2, string parameterName_3, object parameterValue_3)
		{
			LogGenericEventWithParams(
					key,
					new Tuple<string, object>[]
					{
						new Tuple<string, object>(parameterName_1, parameterValue_1),
						new Tuple<string, object>(parameterName_2, parameterValue_2),
						new Tuple<string, object>(parameterName_3, parameterValue_3)
					}
				);
		}

		/// <summary>
		/// Four pairs become a four-element array, in argument order.
		/// </summary>
		public void LogGenericEventWithParams(string key, string parameterName_1, object parameterValue_1, string parameterName_2, object parameterValue_2, string parameterName_3, object parameterValue_3, string parameterName_4, object parameterValue_4)
		{
			LogGenericEventWithParams(
					key,
					new Tuple<string, object>[]
					{
						new Tuple<string, object>(parameterName_1, parameterValue_1),
						new Tuple<string, object>(parameterName_2, parameterValue_2),
						new Tuple<string, object>(parameterName_3, parameterValue_3),
						new Tuple<string, object>(parameterName_4, parameterValue_4)
					}
				);
		}

		/// <summary>
		/// time is nullable, so a level event can be logged without a duration. parameters defaults
		/// to null and reaches the platform or the cacher unchanged.
		/// </summary>
		public void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, Tuple<string, object>[] parameters = null)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        analyticsPlatforms[i].LogLevelEvent(levelProgressIndex, levelID, status, time, parameters);
                    }
                    else
                    {
                        AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
                        analyticsCacher.LogLevelEvent(levelProgressIndex, levelID, status, time, parameters);
                    }
                }
            }
        }

		/// <summary>
		/// The single name/value pair is wrapped in a one-element array before routing.
		/// </summary>
		public void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, string parameterName, object parameterValue)
		{
			LogLevelEvent(levelProgressIndex, levelID, status, time, new Tuple<string, object>[] { new Tuple<string,object>(parameterName, parameterValue) });
		}

		/// <summary>
		/// Two pairs become a two-element array, in argument order, before routing.
		/// </summary>
		public void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, string parameterName_1, object parameterValue_1, string parameterName_2, object parameterValue_2)
		{
			LogLevelEvent(
					levelProgressIndex,
					levelID,
					status,
					time,
					new Tuple<string, object>[]
					{
						new Tuple<string, object>(parameterName_1, parameterValue_1),
						new Tuple<string, object>(parameterName_2, parameterValue_2)
					}
				);
		}

		/// <summary>
		/// Ad events follow the same per-platform routing. adPlatformID and adUnitID are passed
		/// through without any checks.
		/// </summary>
		public void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogBannerAdLoadRequestedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogBannerAdLoadRequestedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }
        public void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogBannerAdLoadedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogBannerAdLoadedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        public void LogBannerAdShownEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogBannerAdShownEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogBannerAdShownEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        public void LogBannerAdClickedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogBannerAdClickedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogBannerAdClickedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        /// <summary>
        /// Impression events carry an AdInfo as well as the two IDs. It goes unchanged to whichever
        /// target the routing picks.
        /// </summary>
        public void LogBannerAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogBannerAdImpressionEvent(adPlatformID, adUnitID, adInfo);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogBannerAdImpressionEvent(adPlatformID, adUnitID, adInfo);
					}
                }
            }
        }

        public void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for(int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialAdLoadRequestedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialAdLoadRequestedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        public void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialAdLoadedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialAdLoadedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        public void LogInterstitialAdShownEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialAdShownEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialAdShownEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        /// <summary>
        /// adFailReason is forwarded together with the IDs, to the platform or to its cacher.
        /// </summary>
        public void LogInterstitialAdShowFailedEvent(string adPlatformID, string adUnitID, AdFailReason adFailReason)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialAdShowFailedEvent(adPlatformID, adUnitID, adFailReason);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialAdShowFailedEvent(adPlatformID, adUnitID, adFailReason);
					}
                }
            }
        }

        public void LogInterstitialAdClickedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialAdClickedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialAdClickedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        /// <summary>
        /// The missed-opportunity events take the same two IDs as the other interstitial calls and
        /// use the same routing.
        /// </summary>
        public void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialMissedOpportunityEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialMissedOpportunityEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        public void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogInterstitialAdImpressionEvent(adPlatformID, adUnitID, adInfo);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogInterstitialAdImpressionEvent(adPlatformID, adUnitID, adInfo);
					}
                }
            }
        }

        public void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogRewardedAdLoadRequestedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogRewardedAdLoadRequestedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        public void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogRewardedAdLoadedEvent(adPlatformID, adUnitID);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogRewardedAdLoadedEvent(adPlatformID, adUnitID);
					}
                }
            }
        }

        /// <summary>
        /// Rewarded shown, show-failed, reward-earned and missed-opportunity calls also carry
        /// origin, which is passed through unchanged.
        /// </summary>
        public void LogRewardedAdShownEvent(string adPlatformID, string adUnitID, string origin)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogRewardedAdShownEvent(adPlatformID, adUnitID, origin);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogRewardedAdShownEvent(adPlatformID, adUnitID, origin);
					}
                }
            }
        }

        public void LogRewardedAdShowFailedEvent(string adPlatformID, string adUnitID, string origin, AdFailReason adFailReason)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogRewardedAdShowFailedEvent(adPlatformID, adUnitID, origin, adFailReason);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogRewardedAdShowFailedEvent(adPlatformID, adUnitID, origin, adFailReason);
					}
                }
            }
        }

        /// <summary>
        /// A platform that is still starting gets the reward event stored in its cacher, and it
        /// reaches the platform on replay.
        /// </summary>
        public void LogRewardedAdRewardEarnedEvent(string adPlatformID, string adUnitID, string origin)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
					if (analyticsPlatforms[i].IsInitialized == true)
					{
						analyticsPlatforms[i].LogRewardedAdRewardEarnedEvent(adPlatformID, adUnitID, origin);
					}
					else
					{
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogRewardedAdRewardEarnedEvent(adPlatformID, adUnitID, origin);
					}
				}
            }
        }

        public void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogRewardedMissedOpportunityEvent(adPlatformID, adUnitID, origin);
                    }
                    else
                    {
                        AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
                        analyticsCacher.LogRewardedMissedOpportunityEvent(adPlatformID, adUnitID, origin);
                    }
                }
            }
        }

        /// <summary>
        /// The rewarded impression carries both origin and adInfo, routed the same way as every
        /// other event.
        /// </summary>
        public void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
        {
            if (analyticsPlatforms != null)
            {
                for (int i = 0; i < analyticsPlatforms.Length; ++i)
                {
                    if (analyticsPlatforms[i].IsInitialized == true)
                    {
                        // Log event with analytics platform
                        analyticsPlatforms[i].LogRewardedAdImpressionEvent(adPlatformID, adUnitID, origin, adInfo);
                    }
                    else
                    {
						AnalyticsCacher analyticsCacher = _analyticsCacherTable[analyticsPlatforms[i]];
						analyticsCacher.LogRewardedAdImpressionEvent(adPlatformID, adUnitID, origin, adInfo);
					}
                }
            }
        }

		#endregion
	}
}
