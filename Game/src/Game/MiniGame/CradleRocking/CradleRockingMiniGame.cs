using System;
using UnityEngine;
using DG.Tweening;

namespace Game.MiniGame.CradleRocking
{
	public class CradleRockingMiniGame : BaseMiniGame
	{
		[Header("References")]
		[SerializeField] public Transform cradleRotationPoint;
		[SerializeField] public Transform tutorialHandPoint;
		[SerializeField] public RockingZones rockingZones;
		[SerializeField] public Animator babyAnimator;
		[SerializeField] public CradleRockingCamera minigameCamera;
		[SerializeField] public ParticleSystem sleepingParticle;
		[SerializeField] public ParticleSystem[] cryingParticles;
		[SerializeField] public float barSpeed;
		

		public event Action<float> OnProgressChanged;
		public event Action OnHoldingButton;
		public event Action OnReleasedButton;

		private static readonly int BabyStateBlend = Animator.StringToHash("babyStateBlend");

		private RockingZones.State _currentZone;

		private Sequence _cradleSequence;
		private Tween _cradleShakeTween;
		private Tween _cradleNormalizationTween;

		private float _progress;
		private bool _canRockCradle;
		private bool _finishedMiniGame;
		private bool _isNormalized;
		private int _lastProgress;
		private int _lastVibrationProgress;
		private Quaternion _cradleStartRotation;

		private void Awake()
		{
			_cradleStartRotation = cradleRotationPoint.rotation;
		}

		protected override void OnMiniGameStart()
		{
			base.OnMiniGameStart();

			_progress = 0f;
			_finishedMiniGame = false;
			// A round played again starts with the crib let go and at rest, and the last round's handlers taken off.
			_canRockCradle = false;
			cradleRotationPoint.rotation = _cradleStartRotation;
			rockingZones.Deactivate(this);
			rockingZones.Initialize(this);
			rockingZones.OnChangedZone -= RockingZones_OnChangedZone;
			rockingZones.OnChangedZone += RockingZones_OnChangedZone;
			_currentZone = RockingZones.State.WhiteZone;
		}

		private void Update()
		{
			if (IsCompleted || IsWaitingForEnd) return;
			if (_finishedMiniGame) return;

			if (Application.isMobilePlatform)
			{
				if (Input.touchCount == 0)
			{
					_canRockCradle = false;
					return;
				}	
				
				var touch0 = Input.GetTouch(0);
				if (touch0.phase == TouchPhase.Began)
				{
#if !UNITY_EDITOR
					if (Physics.Raycast(minigameCamera.GetComponent<Camera>().ScreenPointToRay(touch0.position), out RaycastHit anyHit, 100f))
					{
						Debug.LogError(anyHit.collider.name);
					}
#endif
				
					var ray = minigameCamera.GetComponent<Camera>().ScreenPointToRay(touch0.position);
					Debug.DrawRay(ray.origin, ray.direction*200, Color.green, 100f);
					if (Physics.Raycast(ray, out var hit,100f, LayerMask.GetMask("Crib")))
					{
						Debug.LogError("clicked" + hit.collider.name);
						OnHoldingButton?.Invoke();
						_canRockCradle = true;
					}
					else
					{
						OnReleasedButton?.Invoke();
						_canRockCradle = false;
					}
				}
				else
				{
					if (_canRockCradle) OnHoldingButton?.Invoke();
				}
				
				if (!_canRockCradle) return;
				if (touch0.phase == TouchPhase.Ended)
                {
                    _canRockCradle = false;
                    OnReleasedButton?.Invoke();
                }
			}
			else
			{
				if (Input.GetMouseButtonDown(0))
				{
					if (Physics.Raycast(minigameCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit anyHit, 100f))
					{
						Debug.LogError(anyHit.collider.name);
					}
					
					var ray = minigameCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
					Debug.DrawRay(ray.origin, ray.direction*200, Color.green, 100f);
					if (Physics.Raycast(ray, out var hit,100f, LayerMask.GetMask("Crib")))
					{
						Debug.LogError("clicked" + hit.collider.name);
						OnHoldingButton?.Invoke();
						_canRockCradle = true;
					}
					else
					{
						OnReleasedButton?.Invoke();
						_canRockCradle = false;
					}
				}
				else
				{
					if (_canRockCradle) OnHoldingButton?.Invoke();
				}
				
				if (!_canRockCradle) return;
				if (Input.GetMouseButtonUp(0))
				{
					_canRockCradle = false;
					OnReleasedButton?.Invoke();
				}
			}

			// While held on the crib, it rocks to and fro once a second.
			if (_canRockCradle) RockTheCradle(Mathf.Sin(Time.time * 2f * Mathf.PI));
		}

		private void RockingZones_OnChangedZone(RockingZones.State state)
		{

			_currentZone = state;
		}

		public void RockTheCradle(float multiplier)
		{
			if (_finishedMiniGame) return;
			// The white zone (held too long) and the red zone (not held enough) do not rock the baby.
			if (_currentZone is RockingZones.State.WhiteZone or RockingZones.State.RedZone) return;
			if (Math.Abs(multiplier) > 1f) return;
			ShakeCradle(multiplier);
		}

		private void ShakeCradle(float multiplier)
		{
			_isNormalized = false;
			cradleRotationPoint.rotation = Quaternion.Euler(new Vector3(10f*multiplier,0f,-20f));
			IncreaseProgress();
		}

		private void NormalizeCradle()
		{
			if (_finishedMiniGame) return;
			_isNormalized = true;
			cradleRotationPoint.rotation = Quaternion.Euler(new Vector3(10f,0f,-20f));
		}

		private void IncreaseProgress()
		{
			var val = barSpeed * 0.3f;
			_progress += val;
			OnProgressChanged?.Invoke(_progress);
			

			if (_progress >= 100)
			{
				_progress = 99;
				_finishedMiniGame = true;
				HideTutorial();
				sleepingParticle.Play();
				KillTweens();
				FinishMiniGame(1f);
			}
		}

		private void KillTweens()
		{
			_cradleShakeTween?.Kill();
			_cradleNormalizationTween?.Kill();

			_cradleSequence?.Kill();
		}

		private void OnDestroy()
		{
			KillTweens();
		}
	}
}
