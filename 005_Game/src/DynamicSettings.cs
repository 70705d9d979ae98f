using UnityEngine;

/// <summary>
/// Runs a frame-rate test on the device so graphics quality can be chosen from the result.
/// </summary>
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

	public bool IsSelfFinishedTest
	{
		get
		{
			// Reaching the threshold exactly counts: an average of 40 against a minimum of 40
			// passes.
			return _frameCountAvg >= MinRequiredFPS;
		}
	}

	public bool IsTestNotRequired
	{
		get
		{
			// Only mobile platforms need the test.
			return !Application.isMobilePlatform;
		}
	}

	public DynamicSettings.TestResult SavedTestResult
	{
		get
		{
			return TestResult.None;
		}
		set
		{
		}
	}

	public int SavedTestMinRequiredFPS
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	public void Initialize(int minRequiredFPS = 40, float testDuration = 0.0f)
	{
	}

	public void StartTest()
	{
	}

	public void StopTest()
	{
	}

	private void Update()
	{
	}

	public enum TestResult
	{
		None,
		Failed,
		Passed
	}
}
