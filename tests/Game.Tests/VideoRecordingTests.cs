/*
 * Checks the video recording overlay built from the shared settings asset. It covers the
 * post-processing volume and camera layer, the Sobel outline effect and its renderer, the tag line
 * widget, and whether the game's own canvases are hidden. Each test builds the overlay with
 * VideoRecordingScene.Build and steps once so its components start, then inspects the result. The
 * settings object is one shared instance, so the fixture saves it as JSON when constructed and
 * writes that JSON back over it on Dispose, undoing whatever a test changed.
 */
using Examples.VideoRecording;
using Lanbenex.Creative.VideoRecording;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

namespace Game.Tests
{
    public class VideoRecordingTests : EngineTestBase, System.IDisposable
    {
        private readonly VideoRecordingSettings _settings = CreativeVideoRecording.Settings;
        /// <summary>
        /// JSON snapshot of the settings, taken before any test changes them.
        /// </summary>
        private readonly string _loaded;

        public VideoRecordingTests() => _loaded = JsonUtility.ToJson(_settings);

        /// <summary>
        /// new hides the base Dispose. Because the class lists System.IDisposable again, the
        /// interface call made at test end maps to this method, which restores the settings and
        /// then runs the base cleanup.
        /// </summary>
        public new void Dispose()
        {
            // FromJsonOverwrite writes into the existing object, so every holder of the settings
            // reference sees the restored values.
            JsonUtility.FromJsonOverwrite(_loaded, _settings);
            base.Dispose();
        }

        private CreativeVideoRecording StartOverlay()
        {
            // The step lets the overlay's components start before the test inspects them.
            CreativeVideoRecording overlay = VideoRecordingScene.Build();
            EngineHost.Step();
            return overlay;
        }

        /// <summary>
        /// Reads from profile, the volume's own profile, not from the prefab's shared one.
        /// </summary>
        private static T Effect<T>(CreativeVideoRecording overlay) where T : PostProcessEffectSettings =>
            overlay.GetComponentInChildren<PostProcessVolume>().profile.GetSetting<T>();

        [Fact]
        public void TheOverlayLoadsItsSettingsFileOnceThenStartsItsComponentsAndForwardsLateUpdate()
        {
            Assert.Equal("VideoRecordingSettings", _settings.name);
            Assert.Equal("Take care of the baby!", _settings.tagLineText);

            CreativeVideoRecording overlay = StartOverlay();

            // The overlay uses the already loaded settings instance rather than loading a new one.
            Assert.Same(_settings, CreativeVideoRecording.Settings);
            Assert.Equal("ArialRounded", overlay.GetComponentInChildren<TagLineWidget>().tagLineText.font.name);
            Assert.NotNull(overlay.GetComponentInChildren<PostProcessVolume>());
            Assert.False(VideoRecordingScene.GameCanvas.enabled);

            // Settings changed after start reach the effects on the next step.
            _settings.vignetteIntensity = 0.8f;
            _settings.enableMotionBlur = true;
            EngineHost.Step();
            Assert.Equal(0.8f, Effect<Vignette>(overlay).intensity.value);
            Assert.True(Effect<MotionBlur>(overlay).enabled.value);
        }

        [Fact]
        public void PostProcessingPutsAVolumeOnAFreeLayerThatTheCameraBlendsWithTheEnabledEffects()
        {
            // Props is a named layer, which the volume's layer must avoid.
            int named = LayerMask.NameToLayer("Props");
            _settings.enableDepthOfField = true;
            _settings.depthOfFieldFocusDistance = 3f;
            _settings.enableMotionBlur = false;
            _settings.colorGradingHueShift = 15;

            // No step yet: the preset is added to the prefab's shared profile before the overlay's
            // components start, and removed once they have.
            CreativeVideoRecording overlay = VideoRecordingScene.Build();
            var preset = ScriptableObject.CreateInstance<MotionBlur>();
            preset.enabled.value = true;
            _settings.postProcessingSettings.postProcessVolumePrefab.sharedProfile.settings.Add(preset);
            EngineHost.Step();
            _settings.postProcessingSettings.postProcessVolumePrefab.sharedProfile.settings.Remove(preset);

            var volume = overlay.GetComponentInChildren<PostProcessVolume>();
            int layer = volume.gameObject.layer;
            // User layers run from 8 to 31, and the one chosen has no name.
            Assert.InRange(layer, 8, 31);
            Assert.NotEqual(named, layer);
            Assert.Equal("", LayerMask.LayerToName(layer));

            var cameraLayer = VideoRecordingScene.Camera.GetComponent<PostProcessLayer>();
            // The camera's post-process layer blends only the volume's layer, triggered from the
            // camera's own transform.
            Assert.Equal(1 << layer, cameraLayer.volumeLayer.value);
            Assert.Same(VideoRecordingScene.Camera.transform, cameraLayer.volumeTrigger);

            ColorGrading grading = Effect<ColorGrading>(overlay);
            Assert.True(grading.enabled.value);
            Assert.True(grading.hueShift.overrideState);
            Assert.Equal(15f, grading.hueShift.value);
            Assert.Equal(3f, Effect<DepthOfField>(overlay).focusDistance.value);
            // Effects left off in the settings are disabled in the instance profile. Motion blur
            // is off there while the preset object stays enabled, so the shared profile keeps its
            // values.
            Assert.False(Effect<AmbientOcclusion>(overlay).enabled.value);
            Assert.False(Effect<MotionBlur>(overlay).enabled.value);
            Assert.True(preset.enabled.value);
        }

        [Fact]
        public void WithPostProcessingOffTheCameraAndSceneAreLeftAlone()
        {
            // With post-processing off, neither a volume nor a camera layer is added, even after
            // an extra step.
            _settings.enablePostProcessing = false;
            CreativeVideoRecording overlay = StartOverlay();
            EngineHost.Step();

            Assert.Null(overlay.GetComponentInChildren<PostProcessVolume>());
            Assert.Null(VideoRecordingScene.Camera.GetComponent<PostProcessLayer>());
        }

        [Fact]
        public void SobelOutlineIsRegisteredWithItsRendererWhichDrawsWithTheSettingsValues()
        {
            _settings.enableSobelOutline = true;
            _settings.sobelOutlineResolution = 2f;
            _settings.sobelOutlineColor = Color.red;
            SobelOutline sobel = Effect<SobelOutline>(StartOverlay());
            // A render context with its own command buffer, source 1 and destination 2, to record
            // the blit.
            var context = new PostProcessRenderContext { command = new CommandBuffer(), source = 1, destination = 2 };
            Assert.True(sobel.IsEnabledAndSupported(context));

            // The PostProcess attribute on the settings type names the renderer that draws it.
            var attribute = (PostProcessAttribute)System.Attribute.GetCustomAttribute(typeof(SobelOutline), typeof(PostProcessAttribute));
            Assert.Equal(typeof(SobelOutlineRenderer), attribute.renderer);
            var renderer = new SobelOutlineRenderer { settings = sobel };
            renderer.Render(context);

            // One blit to destination 2, carrying the resolution and colour from the settings.
            var blit = Assert.Single(context.command.m_Blits);
            Assert.Equal(2, blit.destination.m_NameID);
            Assert.Equal(2f, blit.properties.GetFloat("_Resolution"));
            Assert.Equal(Color.red, blit.properties.GetColor("_OutlineColor"));

            // With the effect turned off it no longer reports itself enabled for the context.
            sobel.enabled.value = false;
            Assert.False(sobel.IsEnabledAndSupported(context));
        }

        [Fact]
        public void TheTagLineShowsTheSettingsTextInTheChosenFontAndColours()
        {
            _settings.tagLineText = "Feed the baby";
            _settings.tagLineFont = TagLineComponent.TagLineFont.Impact;
            _settings.tagLineTextColor = Color.yellow;
            _settings.tagLineBackgroundColor = Color.blue;

            // The widget is made from a prefab; the NotSame check confirms it is a new instance.
            TagLineWidget tagLine = StartOverlay().GetComponentInChildren<TagLineWidget>();

            Assert.Equal("Feed the baby", tagLine.tagLineText.text);
            // The Impact choice selects the Impact font asset from the tag line settings.
            Assert.Same(_settings.tagLineSettings.impactFontAsset, tagLine.tagLineText.font);
            Assert.Equal(Color.yellow, tagLine.tagLineText.color);
            Assert.Equal(Color.blue, tagLine.backgroundImage.color);
            Assert.NotSame(_settings.tagLineSettings.tagLineWidgetPrefab, tagLine);
        }

        [Fact]
        public void WithTheTagLineOffNoWidgetIsMade()
        {
            _settings.enableTagLine = false;
            Assert.Null(StartOverlay().GetComponentInChildren<TagLineWidget>());
        }

        [Fact]
        public void HidingTheGameUIHidesTheGamesCanvasesButNotTheOverlaysOwn()
        {
            CreativeVideoRecording overlay = StartOverlay();

            // The game's canvas is off while the overlay's tag line canvas stays on.
            Assert.False(VideoRecordingScene.GameCanvas.enabled);
            Assert.True(overlay.GetComponentInChildren<TagLineWidget>().GetComponent<Canvas>().enabled);
        }

        [Fact]
        public void WithHideGameUIOffTheGamesCanvasesStayShown()
        {
            // With hideGameUI off, the game's canvas keeps its enabled state.
            _settings.hideGameUI = false;
            StartOverlay();
            Assert.True(VideoRecordingScene.GameCanvas.enabled);
        }
    }
}
