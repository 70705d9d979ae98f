/*
 * Measures the average frame rate on mobile devices over a timed run, or a run stopped by hand,
 * and reports pass or fail against a minimum through OnTestFinished. Initialize decides whether a
 * run is needed. Update counts frames and ends a timed run. StopTest turns the count into frames
 * per second, saves the verdict and its minimum in PlayerPrefs, and raises the event.
 */
using UnityEngine;

public class DynamicSettings: MonoBehaviour
{
	public delegate void TestFinishedHandler(bool testPassed);
	public event TestFinishedHandler OnTestFinished;

	public bool IsTestActive
	{
		get;
		private set;
	}

	public int MinRequiredFPS
	{
		get;
		private set;
	}

	public float TestDuration
	{
		get;
		private set;
	}

	private float _testStartTime;
	private float _stopTime;
	private int _frameCountAvg;

	public bool IsTestPassed
	{
		get
		{
			// This holds frames per second only after StopTest; while a run is active the field
			// holds a raw frame count.
			return _frameCountAvg >= MinRequiredFPS;
		}
	}

	public bool IsTestNotRequired
	{
		get
		{
			return !Application.isMobilePlatform;
		}
	}

	public DynamicSettings.TestResult SavedTestResult
	{
		get
		{
			// With no stored key the result reads as None, which makes Initialize run a fresh
			// test.
			return (TestResult)PlayerPrefs.GetInt(PlayerPrefKeys.DynamicSettingsTestResult, (int)TestResult.None);
		}
		set
		{
			PlayerPrefs.SetInt(PlayerPrefKeys.DynamicSettingsTestResult, (int)value);
		}
	}

	public int SavedTestMinRequiredFPS
	{
		get
		{
			return PlayerPrefs.GetInt(PlayerPrefKeys.DynamicSettingsTestMinRequiredFPS, 0);
		}
		set
		{
			PlayerPrefs.SetInt(PlayerPrefKeys.DynamicSettingsTestMinRequiredFPS, value);
		}
	}

	/// <summary>
	/// Starts the test on a mobile device unless a saved result for the same minimum exists, which is reported
	/// at once. A duration of 0 runs the test until StopTest.
	/// </summary>
	public void Initialize(int minRequiredFPS = 40, float testDuration = 0.0f)
	{
		MinRequiredFPS = minRequiredFPS;
		TestDuration = testDuration;

		if (IsTestNotRequired)
		{
			return;
		}

		// A saved verdict is reused only for the same minimum, so changing 40 to 30 runs the test
		// again.
		if (SavedTestResult != TestResult.None && SavedTestMinRequiredFPS == minRequiredFPS)
		{
			OnTestFinished?.Invoke(SavedTestResult == TestResult.Passed);
			return;
		}

		StartTest();
	}

	public void StartTest()
	{
		IsTestActive = true;
		_testStartTime = Time.realtimeSinceStartup;
		_stopTime = _testStartTime + TestDuration;
		// Counts frames while the test runs; StopTest turns the count into the average.
		_frameCountAvg = 0;
	}

	public void StopTest()
	{
		if (!IsTestActive)
		{
			return;
		}

		IsTestActive = false;
		float elapsed = Time.realtimeSinceStartup - _testStartTime;
		// Frames are divided by real seconds and rounded: 1200 frames in 30 s gives 40, which
		// passes a minimum of 40.
		_frameCountAvg = elapsed > 0f ? Mathf.RoundToInt(_frameCountAvg / elapsed) : 0;

		bool testPassed = IsTestPassed;
		SavedTestResult = testPassed ? TestResult.Passed : TestResult.Failed;
		SavedTestMinRequiredFPS = MinRequiredFPS;
		OnTestFinished?.Invoke(testPassed);
	}

	private void Update()
	{
		if (!IsTestActive)
		{
			return;
		}

		_frameCountAvg++;
		if (TestDuration > 0f && Time.realtimeSinceStartup >= _stopTime)
		{
			StopTest();
		}
	}

	public enum TestResult
	{
		None,
		Failed,
		Passed
	}
}
