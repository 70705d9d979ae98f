/*
 * Covers four separate pieces of engine state. RenderSettingsChanger applies a game's custom
 * ambient light and fog to RenderSettings and brings back the earlier values. DynamicSettings
 * times a frame-rate test only on mobile and passes its result on to later instances. A
 * UnitySerializedDictionary subclass survives JsonUtility, and GameData copies its
 * creative-scenario flag into a static when overwritten from JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Gives the generic dictionary a concrete [Serializable] type, so it can be a field of
    /// DictionaryHolder for the JsonUtility round trip.
    /// </summary>
    [Serializable]
    public class IntStringDictionary : UnitySerializedDictionary<int, string> { }

    [Serializable]
    public class DictionaryHolder
    {
        public IntStringDictionary names = new IntStringDictionary();
    }

    public class SettingsTests : EngineTestBase
    {
        [Fact]
        public void AGamesRenderSettingsAreAppliedAndTheDefaultsRestored()
        {
            // These values are set before the changer exists and before any custom settings apply,
            // so they are what SetDefaultRenderSettings must restore at the end.
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientLight = Color.gray;
            RenderSettings.fog = false;
            var changer = new GameObject("RenderSettingsChanger").AddComponent<RenderSettingsChanger>();
            var custom = new RenderSettingsChanger.CustomRenderSettings
            {
                enabled = true,
                customSkybox = new RenderSettingsChanger.CustomRenderSettings.CustomSkybox(),
                customSunSource = new RenderSettingsChanger.CustomRenderSettings.CustomSunSource(),
                customLightningColor = new RenderSettingsChanger.CustomRenderSettings.CustomLightningColor
                {
                    enabled = true, lightningSource = AmbientMode.Trilight, skyColor = Color.blue, equatorColor = Color.white, groundColor = Color.green
                },
                customFog = new RenderSettingsChanger.CustomRenderSettings.CustomFog
                {
                    enabled = true, fogMode = FogMode.Linear, fogColor = Color.red, fogDistances = new Vector2(5f, 50f)
                }
            };

            changer.ChangeRenderSettings(custom);
            Assert.Equal(AmbientMode.Trilight, RenderSettings.ambientMode);
            Assert.Equal(Color.blue, RenderSettings.ambientSkyColor);
            Assert.Equal(Color.green, RenderSettings.ambientGroundColor);
            Assert.True(RenderSettings.fog);
            Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
            Assert.Equal(50f, RenderSettings.fogEndDistance);

            // Reapplying the same settings with only fog disabled shows that a disabled part turns
            // that feature off, rather than leaving the earlier fog on.
            custom.customFog.enabled = false;
            changer.ChangeRenderSettings(custom);
            Assert.False(RenderSettings.fog);

            changer.SetDefaultRenderSettings();
            Assert.Equal(AmbientMode.Flat, RenderSettings.ambientMode);
            Assert.Equal(Color.gray, RenderSettings.ambientLight);
        }

        [Fact]
        public void FrameRateTestPassesOrFailsAgainstTheMinimumAndIsRemembered()
        {
            // Forced on because the test is skipped off mobile, as FrameRateTestIsNotRunOffMobile
            // checks.
            Application.isMobilePlatform = true;
            var results = new List<bool>();
            var settings = new GameObject("DynamicSettings").AddComponent<DynamicSettings>();
            settings.OnTestFinished += results.Add;

            // Steps of 1/60 s give about 60 frames a second against a minimum of 30, which passes.
            // The second run at 1/40 s gives about 40 against 50, which fails.
            settings.Initialize(30, 1f);
            EngineHost.Run(1.2f, 1f / 60f);
            settings.Initialize(50, 1f);
            EngineHost.Run(1.2f, 1f / 40f);

            Assert.Equal(new[] { true, false }, results);
            Assert.False(settings.IsTestActive);
            Assert.Equal(DynamicSettings.TestResult.Failed, settings.SavedTestResult);

            // A fresh instance starts from the remembered Failed result, so Initialize reports
            // false at once through OnTestFinished and starts no test.
            var nextRun = new GameObject("DynamicSettings").AddComponent<DynamicSettings>();
            nextRun.OnTestFinished += results.Add;
            nextRun.Initialize(50, 1f);
            Assert.False(nextRun.IsTestActive);
            Assert.Equal(new[] { true, false, false }, results);
        }

        [Fact]
        public void FrameRateTestIsNotRunOffMobile()
        {
            var settings = new GameObject("DynamicSettings").AddComponent<DynamicSettings>();
            settings.Initialize(30, 1f);
            Assert.False(settings.IsTestActive);
        }

        [Fact]
        public void SerializedDictionarySurvivesAJsonRoundTrip()
        {
            var holder = new DictionaryHolder();
            holder.names[1] = "one";
            holder.names[7] = "seven";

            // ToJson then FromJson builds a separate holder, so the equality compares keys and
            // values rebuilt from the JSON.
            var copy = JsonUtility.FromJson<DictionaryHolder>(JsonUtility.ToJson(holder));

            Assert.Equal(holder.names, copy.names);
        }

        [Fact]
        public void CreativeScenarioFlagReachesTheStaticOnLoad()
        {
            var gameData = ScriptableObject.CreateInstance<GameData>();
            // FromJsonOverwrite sets the instance's serialized field, and the static on the type
            // follows it both to true and back to false.
            JsonUtility.FromJsonOverwrite("{\"isActiveCreativeScenario\":true}", gameData);
            Assert.True(GameData.IsActiveCreativeScenario);

            JsonUtility.FromJsonOverwrite("{\"isActiveCreativeScenario\":false}", gameData);
            Assert.False(GameData.IsActiveCreativeScenario);
        }
    }
}
