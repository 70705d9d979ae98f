/*
 * Records one replay. Begin creates the handler and publishes it as Active. Each CaptureFrame call
 * appends a frame of input, clocks and random state, while Tag and AddBarrier attach names to the
 * latest frame. End copies everything into the replay and clears Active. The replay header takes
 * the screen size and Random.state at Begin, and CaptureEvents keeps one callback per event name
 * and tags the current frame whenever an event is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalbeVik.Api;
using TalbeVik.DTO;
using TalbeVik.DTO.Legacy;
using TalbeVik.Settings;
using UnityEngine;

namespace TalbeVik.Recording.Internal
{
    /// <summary>
    /// One capture in progress: the frames, barriers and events it records into its replay.
    /// </summary>
    internal sealed class RecorderHandler
    {
        /// <summary>
        /// Every KeyCode except None, computed once. Each snapshot polls this whole list three
        /// times: held, pressed this frame and released this frame.
        /// </summary>
        private static readonly KeyCode[] AllKeys = ((KeyCode[])Enum.GetValues(typeof(KeyCode))).Where(key => key != KeyCode.None).ToArray();

        private readonly ReplaySettings settings;
        private readonly Replay replay;
        private readonly List<Frame> frames = new List<Frame>();
        private readonly List<Barrier> barriers = new List<Barrier>();

        /// <summary>
        /// The constructor is private, so a handler is made only through Begin, which also sets
        /// Active.
        /// </summary>
        private RecorderHandler(ReplaySettings settings)
        {
            this.settings = settings;
            replay = new Replay
            {
                name = settings.replayName,
                frameRate = settings.targetFps,
                screenWidth = Screen.width,
                screenHeight = Screen.height,
                randomState = UnityEngine.Random.state,
            };
            Events = new CaptureEvents(this);
        }

        /// <summary>
        /// The capture in progress; null while capture is off.
        /// </summary>
        public static RecorderHandler Active { get; private set; }

        public CaptureEvents Events { get; }

        /// <summary>
        /// The index of the frame being captured.
        /// </summary>
        public int FrameNumber => frames.Count - 1;

        public static RecorderHandler Begin(ReplaySettings settings)
        {
            // An already active handler is not ended; the new one simply replaces it in Active.
            return Active = new RecorderHandler(settings);
        }

        public void CaptureFrame()
        {
            // Events and GUI events start empty; Tag adds names to this frame until the next
            // CaptureFrame.
            frames.Add(new Frame
            {
                inputSnapshot = SnapshotInput(),
                timeSnapshots = new[]
                {
                    new DTO.Time
                    {
                        // Each frame gets exactly one time snapshot holding the unscaled and
                        // realtime clocks only.
                        realtimeSinceStartup = UnityEngine.Time.realtimeSinceStartup,
                        unscaledTime = UnityEngine.Time.unscaledTime,
                        unscaledDeltaTime = UnityEngine.Time.unscaledDeltaTime,
                    }
                },
                randomState = UnityEngine.Random.state,
                events = new string[0],
                guiEvents = new GuiEvent[0],
            });
        }

        /// <summary>
        /// Adds the name to the events of the frame being captured.
        /// </summary>
        public void Tag(string name)
        {
            // Before the first CaptureFrame there is no frame, so the tag is dropped.
            var frame = frames.LastOrDefault();
            if (frame != null)
            {
                // Append copies the array, so n tags on one frame build n arrays. Order is kept
                // and duplicate names stay.
                frame.events = frame.events.Append(name).ToArray();
            }
        }

        public void AddBarrier(string name, BarrierOptions options)
        {
            // The barrier points at the latest captured frame, or at -1 if none exists yet.
            // Random.state is stored only when options include the RandomState flag and is
            // otherwise the default value.
            barriers.Add(new Barrier
            {
                frameNumber = FrameNumber,
                name = name,
                options = options,
                randomState = (options & BarrierOptions.RandomState) != 0 ? UnityEngine.Random.state : default,
            });
        }

        /// <summary>
        /// Ends the capture and hands back its replay.
        /// </summary>
        public Replay End()
        {
            // ToArray copies the lists, so later calls on this handler do not change the returned
            // replay.
            replay.frames = frames.ToArray();
            replay.barriers = barriers.ToArray();
            replay.startFrame = 0;
            // endFrame is one past the last index: with three frames, startFrame is 0 and endFrame
            // is 3.
            replay.endFrame = frames.Count;
            // Cleared unconditionally, even if another Begin has replaced this handler since.
            Active = null;
            return replay;
        }

        /// <summary>
        /// Axes are read by the names listed in settings.inputAxes, in that order.
        /// </summary>
        private DTO.Legacy.Input SnapshotInput()
        {
            return new DTO.Legacy.Input
            {
                axes = settings.inputAxes.Select(axis => UnityEngine.Input.GetAxis(axis.name)).ToArray(),
                keys = AllKeys.Where(UnityEngine.Input.GetKey).ToArray(),
                keysDown = AllKeys.Where(UnityEngine.Input.GetKeyDown).ToArray(),
                keysUp = AllKeys.Where(UnityEngine.Input.GetKeyUp).ToArray(),
                mouse = new Mouse
                {
                    mouseButton = Buttons(UnityEngine.Input.GetMouseButton),
                    mouseButtonDown = Buttons(UnityEngine.Input.GetMouseButtonDown),
                    mouseButtonUp = Buttons(UnityEngine.Input.GetMouseButtonUp),
                    mousePosition = UnityEngine.Input.mousePosition,
                },
                touch = new Touchscreen
                {
                    touches = UnityEngine.Input.touches.Select(touch => new DTO.Legacy.Touch(touch)).ToArray(),
                },
            };
        }

        /// <summary>
        /// Polls mouse buttons 0, 1 and 2 into a three-element array in that order.
        /// </summary>
        private static bool[] Buttons(Func<int, bool> pressed) => Enumerable.Range(0, 3).Select(pressed).ToArray();
    }

    /// <summary>
    /// The named events of the active capture.
    /// </summary>
    internal sealed class CaptureEvents
    {
        private readonly RecorderHandler handler;
        /// <summary>
        /// Holds one callback per name; setting a name again replaces the callback but still tags
        /// the frame again.
        /// </summary>
        private readonly Dictionary<string, Action> callbacks = new Dictionary<string, Action>();

        public CaptureEvents(RecorderHandler handler)
        {
            this.handler = handler;
        }

        /// <summary>
        /// Sets or updates the named event and tags the frame being captured with it.
        /// </summary>
        public void SetEvent(string name, Action callback)
        {
            callbacks[name] = callback;
            handler.Tag(name);
        }
    }
}
