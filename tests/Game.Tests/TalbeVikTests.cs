/*
 * Exercises the replay recorder and its helpers through the engine test host. It covers capture of
 * per-frame input, time and random state with events and checkpoints, JSON round trips, typed
 * preference storage, the on-screen HUD, multi-part video recording with a progress file, input
 * normalisation, frame hashing, and the replay service client against a local server. Most tests
 * move time forward with EngineHost.Step or Run and then read what the recorder or the shared
 * singletons hold. Some shared settings that a test changes are put back in finally blocks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using App.Dynamic;
using App.Reflection;
using Playground;
using TalbeVik.Api;
using TalbeVik.DTO;
using TalbeVik.Playground.Api;
using TalbeVik.Recording;
using TalbeVik.Recording.Internal;
using TalbeVik.Settings;
using UnityEngine;
using Xunit;
using DataPrefs = TalbeVik.Api.DataPrefs;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Random = UnityEngine.Random;

namespace Game.Tests
{
    public class TalbeVikTests : EngineTestBase
    {
        /// <summary>
        /// Runs one capture of exactly two frames. Initialize arms the recorder, and the first Step
        /// opens frame 0. The callback runs inside that frame, so its events, draws and checkpoints
        /// belong to it. The second Step moves to frame 1. Holding the stop hot key through the
        /// last Step ends the capture, which callers see as frames.Length and endFrame both equal
        /// to 2. The stop key is still held when this returns.
        /// </summary>
        private static Replay Capture(Action duringFirstFrame)
        {
            Recorder.Initialize();
            EngineHost.Step();
            duringFirstFrame();
            EngineHost.Step();
            EngineHost.Key(ReplaySettings.Instance.stopCaptureHotKey, true);
            EngineHost.Step();
            return Recorder.LastReplay;
        }

        [Fact]
        public void CaptureRecordsEachFramesInputTimeAndRandomStateWithEventsAndCheckpoints()
        {
            // A fixed seed makes the random states compared below repeatable.
            Random.InitState(7);
            // The pointer goes down before capture starts. Frame 0 therefore sees the press edge
            // in mouseButtonDown, and frame 1 sees only the held button in mouseButton.
            EngineHost.PointerDown(new Vector2(100, 200));
            EngineHost.SetAxis("Horizontal", 0.5f);
            // Filled inside the first frame after the draw, to compare with what the checkpoint
            // and the next frame store.
            Random.State checkpointState = default;

            Replay replay = Capture(() =>
            {
                Assert.True(Recorder.IsOn);
                Events.SetEvent("level_start");
                // The draw advances the generator. That is why frames 0 and 1 hold different
                // random states, and frame 1 holds the state right after this draw.
                Random.Range(0, 10);
                checkpointState = Random.state;
                Checkpoint.Random("spawn");
            });

            Assert.False(Recorder.IsOn);
            Assert.Equal(2, replay.frames.Length);
            Assert.Equal(2, replay.endFrame);
            Frame first = replay.frames[0], second = replay.frames[1];
            Assert.Equal(new[] { "level_start" }, first.events);
            Assert.Empty(second.events);
            Assert.Equal(new Vector3(100, 200, 0), first.inputSnapshot.mouse.mousePosition);
            Assert.True(first.inputSnapshot.mouse.mouseButtonDown[0]);
            Assert.False(second.inputSnapshot.mouse.mouseButtonDown[0]);
            Assert.True(second.inputSnapshot.mouse.mouseButton[0]);
            // Only the Horizontal axis was set, so the second recorded axis stays 0.
            Assert.Equal(new[] { 0.5f, 0f }, first.inputSnapshot.axes);
            // Two steps at 60 fps put frame 1 at 2/60, about 0.03333 s of unscaled time, checked
            // to 5 decimals.
            Assert.Equal(2f / 60f, second.TimeSnapshots[0].unscaledTime, 5);
            Assert.Equal(checkpointState, second.randomState);
            Assert.NotEqual(first.randomState, second.randomState);

            Barrier barrier = Assert.Single(replay.barriers);
            // The barrier name joins a fixed prefix, the checkpoint kind and its label. Its frame
            // number is the zero-based frame it was set in.
            Assert.Equal("TalbeVikCheckpoint::Random::spawn", barrier.name);
            Assert.Equal(0, barrier.frameNumber);
            Assert.Equal(BarrierOptions.RandomState, barrier.options);
            Assert.Equal(checkpointState, barrier.randomState);
        }

        [Fact]
        public void TheStartHotKeyTurnsCaptureBackOnAndEventsOutsideACaptureAreDropped()
        {
            Replay first = Capture(() => { });
            // Releases the stop key that Capture left held, before capture is turned on again
            // below.
            EngineHost.Key(ReplaySettings.Instance.stopCaptureHotKey, false);
            // With capture off, this event and checkpoint are dropped: neither appears in the next
            // replay's frame or barriers.
            Events.SetEvent("ignored");
            Checkpoint.Random("ignored");
            EngineHost.Step();
            Assert.False(Recorder.IsOn);

            // The start hot key turns capture on at the next step, without a new Initialize call.
            EngineHost.Key(ReplaySettings.Instance.startCaptureHotKey, true);
            EngineHost.Step();
            Assert.True(Recorder.IsOn);
            Events.SetEvent("again");
            // Stopping by call ends the capture at once. The replay holds only the frame in
            // progress, with the one event sent after the restart.
            Recorder.StopCapture();

            Assert.NotSame(first, Recorder.LastReplay);
            Frame frame = Assert.Single(Recorder.LastReplay.frames);
            Assert.Equal(new[] { "again" }, frame.events);
            Assert.Empty(Recorder.LastReplay.barriers);
        }

        [Fact]
        public void ACapturedReplayRoundTripsThroughJsonAndFindsItsScreenshotFrames()
        {
            // A touch begun before capture is recorded in frame 0 with its screen position.
            EngineHost.Touch(0, new Vector2(30, 40), TouchPhase.Began);
            Replay replay = Capture(() => Events.SetEvent("tap"));

            // The copy must serialize to the same text as the original, so no field is lost or
            // changed on the way.
            Replay copy = Replay.FromJson(replay.ToJson());

            Assert.Equal(replay.ToJson(), copy.ToJson());
            Assert.Equal(new[] { "tap" }, copy.frames[0].events);
            Assert.Equal(new Vector2(30, 40), copy.frames[0].inputSnapshot.touch.touches[0].position);
            Assert.Equal(replay.frames[1].randomState, copy.frames[1].randomState);

            // Five empty frames, where the odd indices 1 and 3 carry the screenshot flag.
            copy.frames = Enumerable.Range(0, 5).Select(i => new Frame { flags = i % 2 == 1 ? FrameFlags.Screenshot : FrameFlags.None }).ToArray();
            copy.startFrame = 1;
            copy.endFrame = 4;
            // frames 1..3 go into the video; among them the first and the third are screenshots
            Assert.Equal(new[] { 0, 2 }, copy.GetScreenshotFrames());
            // Frame 5 lies past endFrame 4, so it gets no video.
            Assert.False(copy.ShouldCaptureVideo(5));
        }

        [Fact]
        public void ABrokenReplayFileGivesNoReplay()
        {
            // A truncated document gives null rather than an exception.
            Assert.Null(Replay.FromJson("{\"frames\": ["));
        }

        /// <summary>
        /// Serializable type with public fields, stored and read back whole through DataPrefs.
        /// </summary>
        [Serializable]
        public class Progress
        {
            public int level;
            public string name;
        }

        [Fact]
        public void DataPrefsStoreAndReadValuesThroughThePrefs()
        {
            // Strings go under the same key in PlayerPrefs, as the direct read below shows. Ints,
            // enums and objects go through typed overloads and come back through Get<T>.
            DataPrefs.Set("player", "Ann");
            DataPrefs.Set("level", 12);
            DataPrefs.Set("mode", TextAnchor.LowerRight);
            DataPrefs.Set("progress", new Progress { level = 3, name = "bath" });

            Assert.Equal("Ann", PlayerPrefs.GetString("player"));
            Assert.Equal("Ann", DataPrefs.Get("player"));
            Assert.Equal(12, DataPrefs.Get<int>("level"));
            Assert.Equal(TextAnchor.LowerRight, DataPrefs.Get<TextAnchor>("mode"));
            Assert.Equal("bath", DataPrefs.Get<Progress>("progress").name);
            Assert.True(DataPrefs.Contains("level"));
            // A missing key is reported as absent, and a typed read of it gives the type's
            // default, 0 for int.
            Assert.False(DataPrefs.Contains("missing"));
            Assert.Equal(0, DataPrefs.Get<int>("missing"));
        }

        [Fact]
        public async Task FetchComputesAndStoresAMissingValueOnce()
        {
            int calls = 0;
            // Fetch returns the stored value when the key exists; otherwise it calls the factory
            // and stores the result. The second factory never runs, so calls stays 1 and the first
            // value wins.
            Assert.Equal("made", DataPrefs.Fetch("key", () => { calls++; return "made"; }));
            Assert.Equal("made", DataPrefs.Fetch("key", () => { calls++; return "other"; }));
            Assert.Equal(1, calls);
            Assert.Equal("made", PlayerPrefs.GetString("key"));

            // The Task overload stores the first task's result. The second call's task, already
            // built with level 9, doesn't replace it, so level 4 comes back.
            Assert.Equal(4, (await DataPrefs.Fetch("async", Task.FromResult(new Progress { level = 4 }))).level);
            Assert.Equal(4, (await DataPrefs.Fetch("async", Task.FromResult(new Progress { level = 9 }))).level);

            Assert.Equal(5, DataPrefs.Fetch("number", () => 5));
            Assert.Equal(5, DataPrefs.Fetch("number", () => 6));
            Assert.True(DataPrefs.Fetch("flag", () => true));
            Assert.True(DataPrefs.Get<bool>("flag"));
        }

        [Fact]
        public void TheHudShowsAtItsAnchorWhileEnabled()
        {
            Assert.False(Hud.IsEnabled);
            Hud.Enable();
            Hud.SetHudAnchorPosition(TextAnchor.LowerRight);
            EngineHost.GuiRepaint();

            Assert.True(Hud.IsEnabled);
            var label = Assert.Single(GUI.Labels);
            // On the 1080 x 1920 test screen, with a 10-pixel margin and a 220 x 30 label,
            // LowerRight puts the label at x = 1080 - 10 - 220 = 850 and y = 1920 - 10 - 30 =
            // 1880, in top-left GUI coordinates.
            Assert.Equal(new Rect(1080 - 10 - 220, 1920 - 10 - 30, 220, 30), label.rect);
            Assert.Equal("Capture off", label.text);

            Hud.Disable();
            EngineHost.GuiRepaint();
            Assert.False(Hud.IsEnabled);
            Assert.Empty(GUI.Labels);

            // An anchor set while the HUD is disabled is kept. After Enable, the label sits at the
            // UpperLeft margin.
            Hud.SetHudAnchorPosition(TextAnchor.UpperLeft);
            Hud.Enable();
            // Once the recorder is initialized and one step has run, the label shows the recording
            // text with the current frame number.
            Recorder.Initialize();
            EngineHost.Step();
            EngineHost.GuiRepaint();
            Assert.Equal((new Rect(10, 10, 220, 30), "REC frame 1"), Assert.Single(GUI.Labels));
        }

        [Fact]
        public void MultiRecordRecordsTheReplaysVideoSetsAndWritesItsProgress()
        {
            // A unique name under the temp folder keeps runs apart. The finally block removes the
            // file.
            string progressFile = Path.Combine(Path.GetTempPath(), "talbevik-progress-" + Guid.NewGuid().ToString("N") + ".json");
            // 120 frames at 60 fps are 2 s of video; the defined set's 30-frame step makes 4 records of 500 ms
            var record = new MultiRecord
            {
                replay = new Replay { frameRate = 60, screenWidth = 720, screenHeight = 1280, frames = new Frame[120] },
                videoOutputPath = "capture.mp4",
                progressOutputPath = progressFile,
            };
            try
            {
                record.StartRecording();

                Assert.True(record.IsRecording);
                Assert.Equal(4, record.records.Length);
                Assert.Equal(new long[] { 0, 500, 1000, 1500 }, record.records.Select(r => r.startTimestamp));
                Assert.Equal("Title", record.records[0].fields[0].FieldDisplayName());
                // Each record's resolution comes from the video set (width 1080). The plugin
                // module below, however, is opened with the replay's own 720 x 1280.
                Assert.Equal(1080, record.records[0].resolution.width);
                RecorderPlugin.Module module = RecorderPlugin.GetModule("RECORDER_NEW");
                Assert.True(module.Enabled);
                // CaptureFramerateMilli is the frame rate in thousandths, so 60 fps gives 60000.
                Assert.Equal(("capture.mp4", 720, 1280, 60000u), (module.OutputPath, module.Width, module.Height, module.CaptureFramerateMilli));
                // Keeps the first native recorder handle, to check that it stops once the next
                // record begins.
                IntPtr firstRecorder = MultiRecorder.pointer;
                Assert.Equal(RecorderPlugin.RecorderState.Recording, RecorderPlugin.GetRecorder(firstRecorder).State);

                // 0.6 s passes the 500 ms start of record 1. The first recorder stops, and a new
                // one at a new pointer records record 1.
                EngineHost.Run(0.6f);
                Assert.Equal(1, record.recordNumber);
                Assert.Same(record.records[1], MultiRecorder.recording);
                Assert.Equal(RecorderPlugin.RecorderState.Stopped, RecorderPlugin.GetRecorder(firstRecorder).State);
                Assert.Equal(RecorderPlugin.RecorderState.Recording, RecorderPlugin.GetRecorder(MultiRecorder.pointer).State);
                float progress = JsonDocument.Parse(File.ReadAllText(progressFile)).RootElement.GetProperty("progress").GetSingle();
                Assert.Equal(record.CurrentRecordProgress, progress);
                // 0.6 s into the 2 s replay is about 0.3, and the file holds the same value as
                // CurrentRecordProgress.
                Assert.InRange(progress, 0.25f, 0.35f);

                // At 2.6 s in all, the replay's end has passed. The last record (index 3) is
                // completing, progress is written as exactly 1, the native handle is cleared and
                // object lookup is switched off.
                EngineHost.Run(2f);
                Assert.True(record.IsCompleting);
                Assert.Equal(3, record.recordNumber);
                Assert.Equal("{\"progress\": 1}", File.ReadAllText(progressFile));
                Assert.Equal(IntPtr.Zero, MultiRecorder.pointer);
                Assert.False(UnityObjectCaptureBehaviour.AllowedToFindObjectsOfType);
            }
            finally
            {
                File.Delete(progressFile);
            }
        }

        [Fact]
        public void ProgressIsWrittenOnlyWhenItChanges()
        {
            string progressFile = Path.Combine(Path.GetTempPath(), "talbevik-progress-" + Guid.NewGuid().ToString("N") + ".json");
            var record = new MultiRecord { progressOutputPath = progressFile };
            // Progress starts at 0, so reporting 0 writes no file. 0.5 differs, so it is written,
            // in the same JSON shape as above.
            record.ReportProgressIfNeeded(0f);
            Assert.False(File.Exists(progressFile));
            record.ReportProgressIfNeeded(0.5f);
            Assert.Equal("{\"progress\": 0.5}", File.ReadAllText(progressFile));
            File.Delete(progressFile);
        }

        /// <summary>
        /// Leaves points unchanged and gives fixed offsets of 10 and 20, so only scaling and offset
        /// subtraction show in the results.
        /// </summary>
        private sealed class Offset : IVectorTransform
        {
            public Vector2 Transform(Vector2 point) => point;
            public float XOffset => 10f;
            public float YOffset => 20f;
        }

        [Fact]
        public void InputConverterScalesThenSubtractsTheOffset()
        {
            InputConverter.OffsetTransform = new Offset();
            // The scale hook doubles positions on the non-UI pass and leaves the UI pass alone. It
            // is reset to null in finally.
            TalbeVik.Api.Input.ScaleFunction = (position, uiPass) => uiPass ? position : position * 2f;
            try
            {
                // A fresh snapshot for each call: mouse at (100, 50) and one touch at (30, 40).
                TalbeVik.DTO.Legacy.Input Input() => new TalbeVik.DTO.Legacy.Input
                {
                    mouse = new TalbeVik.DTO.Legacy.Mouse { mousePosition = new Vector3(100, 50) },
                    touch = new TalbeVik.DTO.Legacy.Touchscreen { touches = new[] { new TalbeVik.DTO.Legacy.Touch { position = new Vector2(30, 40) } } },
                };

                var precise = InputConverter.NormalizeInput(Input(), precise: true);
                // Precise mode: (100, 50) doubled is (200, 100), and minus the (10, 20) offset
                // that gives (190, 80).
                Assert.Equal(new Vector2(190, 80), precise.MousePosition);

                var scaled = InputConverter.NormalizeInput(Input());
                // Without precise, mouse and touch both land (7.5, 15) below the precise trace.
                // Mouse (190, 80) becomes (182.5, 65), and touch (50, 60) becomes (42.5, 45).
                Assert.Equal(new Vector2(182.5f, 65f), scaled.MousePosition);
                Assert.Equal(new Vector2(42.5f, 45f), scaled.TouchPosition);
            }
            finally
            {
                TalbeVik.Api.Input.ScaleFunction = null;
            }
        }

        [Fact]
        public void FrameAndThumbnailPayloadsAreFilledFromAScreenCapture()
        {
            // A main camera clearing to a solid colour makes every captured pixel the same, so the
            // hash depends only on that colour.
            var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.SolidColor;
            var state = new PayloadState();
            var frame = new FrameTextures(state);

            camera.backgroundColor = Color.red;
            // ReadPayload gives null here but still writes the hash into state.HeaderData.
            Assert.Null(frame.ReadPayload());
            string red = state.HeaderData.PerfectHash;
            camera.backgroundColor = Color.blue;
            frame.ReadPayload();
            string blue = state.HeaderData.PerfectHash;
            // Going back to red must reproduce the first hash, so the same image always hashes the
            // same.
            camera.backgroundColor = Color.red;
            frame.ReadPayload();

            Assert.Matches("^3:[0-9A-F]+$", red);
            // every one of the 480x270 pixels goes into the hash, red as the bytes blue, green, red
            Assert.Equal("3:" + FrameHashPlugin.ComputeHash(Enumerable.Repeat(new byte[] { 0, 0, 255 }, 480 * 270).SelectMany(b => b).ToArray()).ToString("X"), red);
            Assert.NotEqual(red, blue);
            Assert.Equal(red, state.HeaderData.PerfectHash);

            // The thumbnail payload writes into the same header as the frame payload: a seed in
            // 0..9999 and the frame rate from targetFps.
            state.HeaderData.Timestamp = 1000;
            new ThumbnailTextures(state).ReadPayload();
            Assert.InRange(state.HeaderData.RandomSeed, 0, 9999);
            Assert.Equal(ReplaySettings.Instance.targetFps, state.HeaderData.FrameRate);
        }

        [Fact]
        public void AnEmptyBufferPoolHandsOutNoBuffer()
        {
            // A pool with nothing in it hands out a buffer that isn't created. The using
            // declaration disposes the pool when the test ends.
            using var pool = new BufferPool();
            Assert.False(pool.GetValues().IsCreated);
        }

        [Fact]
        public void AVideoSetWithoutResolutionsRecordsAtTheScreens()
        {
            // The singleton's video sets are saved here and put back in finally, because the
            // singleton outlives the test.
            VideoSet[] sets = ReplaySettings.Instance.videoSets;
            ReplaySettings.Instance.videoSets = new[] { new VideoSet() };
            EngineHost.SetScreenSize(720, 1280);
            try
            {
                // With one set that lists no resolutions, the preferred resolution is the screen
                // size set above.
                var resolution = MainSettings.GetPreferredResolution();
                Assert.Equal((720, 1280), (resolution.width, resolution.height));
            }
            finally
            {
                ReplaySettings.Instance.videoSets = sets;
            }
        }

        [Fact]
        public async Task PlaygroundSignsInCreatesRecordsListsAndServesTheTrace()
        {
            var credentials = PlaygroundCredentials.Instance;
            // A local server that accepts only these credentials. The staging URL points the
            // client at it.
            using var server = new PlaygroundServer(credentials.UserEmail, credentials.UserPassword);
            PlaygroundSettings.Instance.stagingUrl = server.BaseUrl;

            // The token returned by sign-in is kept on the shared credentials, which the Replays
            // calls then use.
            credentials.UserToken = await new Users().SignInAsync(credentials.UserEmail, credentials.UserPassword);
            var replays = new Replays();
            var created = await replays.CreateAsync(credentials.PackageId, "level-1");
            // The replay name is rewritten from capture to level-1 so the upload matches the
            // replay created above. The next test shows that an upload under a name never created
            // is refused.
            string json = Capture(() => Events.SetEvent("tap")).ToJson().Replace("\"name\":\"capture\"", "\"name\":\"level-1\"");
            Assert.True(await replays.RecordAsync(credentials.PackageId, json, null));
            var shown = await replays.ShowAsync(credentials.PackageId);

            var replay = Assert.Single(shown.replays);
            // Create returns the id as text; parsing it with the invariant culture lets it be
            // compared with the listed numeric id.
            Assert.Equal(long.Parse(created.id, CultureInfo.InvariantCulture), replay.id);
            Assert.Equal("level-1", replay.name);
            Assert.Equal(replay.trace_url, replay.TraceUrl);
            // The served trace equals the uploaded JSON exactly and parses back to the captured
            // event.
            Assert.Equal(json, await Replays.GetStringAsync(replay.TraceUrl));
            Assert.Equal("tap", Replay.FromJson(await Replays.GetStringAsync(replay.TraceUrl)).frames[0].events[0]);
        }

        [Fact]
        public async Task PlaygroundRefusesAWrongPasswordAMissingTokenAndAnUploadWithoutAReplay()
        {
            var credentials = PlaygroundCredentials.Instance;
            using var server = new PlaygroundServer(credentials.UserEmail, credentials.UserPassword);
            PlaygroundSettings.Instance.stagingUrl = server.BaseUrl;

            await Assert.ThrowsAnyAsync<Exception>(() => new Users().SignInAsync(credentials.UserEmail, "wrong"));
            credentials.UserToken = "not-a-token";
            // A token the server doesn't know makes create throw as well.
            await Assert.ThrowsAnyAsync<Exception>(() => new Replays().CreateAsync(credentials.PackageId, "level-1"));

            credentials.UserToken = await new Users().SignInAsync(credentials.UserEmail, credentials.UserPassword);
            // With a valid token, uploading under a name never created returns false and stores
            // nothing. A trace that doesn't exist can't be fetched.
            Assert.False(await new Replays().RecordAsync(credentials.PackageId, new Replay { name = "never-created" }.ToJson(), null));
            Assert.Empty(server.Replays);
            await Assert.ThrowsAnyAsync<Exception>(() => Replays.GetStringAsync(server.BaseUrl + "/traces/1.json"));
        }

        [Fact]
        public void TheDebugButtonInvokesTheBoundEventWhenClicked()
        {
            var buttonObject = new GameObject("BelvinixPlaygroundUnityEventGameObject");
            buttonObject.AddComponent<ActionButton>();
            var binding = new ButtonBinding();
            int clicks = 0;
            binding.AddClickListener(() => clicks++);

            // The click at (40, 40) hits the button and the one at (200, 40) misses it, so the
            // listener runs once.
            EngineHost.GuiClick(new Vector2(40, 40));
            EngineHost.GuiClick(new Vector2(200, 40));
            Assert.Equal(1, clicks);

            binding.Dispose();
            // The engine destroys objects at the end of a frame, so the step must run before the
            // check. The engine's == null is true for a destroyed object.
            EngineHost.Step();
            Assert.True(buttonObject == null);
        }
    }
}
