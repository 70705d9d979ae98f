/*
 * Moves the spoon while Playing. Each fixed step slides it in x and y from the input axes, keeps
 * its z, aims it from the pointer's position on screen and tilts its visual the opposite way. It
 * also raises OnTargetPlayTime once after 30 s and pulls the camera toward a point behind the
 * spoon between z 33 and 40. On collision it raises OnHitMouth, or for any other collider shakes
 * the camera and raises OnHitObstacle. Initialize resets position, visual and timers before each
 * round.
 */
using System;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;

namespace Game.MiniGame.FoodBender
{
	public class Spoon : MonoBehaviour
	{
		public float Speed = 1.2f;
		public Rigidbody Rigidbody;
		public GameObject TrailObject;
		public GameObject LineObject;
		public Transform HitParticle;
		public Transform Visual;
		public Transform CamTransform;

		public Transform CamStartTransform;

		private Quaternion _direction;
		private Vector2 _screenDim;
		private float _screenRatio;
		private bool _playing;

		public bool Playing
		{
			set
			{
				_playing = value;
				CrossPlatformInputManager.enabled = value;
			}
			get => _playing;
		}

		private Vector3 _visualInitRot;
		private Vector3 _visualInitScale;
		private float _playTime;
		private bool _targetPlayTimeReached;
		private Tween _shakeTween;

		public event Action OnHitObstacle;

		public event Action OnHitMouth;

		public event Action OnTargetPlayTime;

		public event Action OnCamReady;

		private void Awake()
		{
			// The screen size is read once; the ratio is height over width, so 1080x1920 gives
			// about 1.78.
			_screenDim = new Vector2(Screen.width, Screen.height);
			_screenRatio = _screenDim.y / _screenDim.x;
			_visualInitScale = Visual.localScale;
		}

		public void Initialize(Vector3 position, Quaternion rotation)
		{
			transform.position = position;
			transform.rotation = rotation;

			Visual.localRotation = Quaternion.identity;
			// A spoon used again comes back whole: the last food shrank it and hid its trail, an obstacle
			// left its hit particle on.
			Visual.localScale = _visualInitScale;
			TrailObject.SetActive(true);
			HitParticle.gameObject.SetActive(false);
			_playTime = 0f;
			_targetPlayTimeReached = false;
		}

		private void FixedUpdate()
		{
			if (!Playing) return;

			_playTime += Time.fixedDeltaTime;
			// The flag makes this fire once per round; Initialize clears it.
			if (_playTime >= 30f && !_targetPlayTimeReached)
			{
				_targetPlayTimeReached = true;
				OnTargetPlayTime?.Invoke();
			}

			if (transform.position.z <= 50f)
			{
				// InverseLerp clamps, so z 33 gives 0, 36.5 gives 0.5 and 40 or more gives 1. At 1
				// the camera sits 1 unit below and 8 behind the spoon.
				var lerpFactor = Mathf.InverseLerp(33f, 40f, transform.position.z);
				CamTransform.position =
					Vector3.Lerp(CamStartTransform.position, transform.position + new Vector3(0, -1f, -8f), lerpFactor);

				if (lerpFactor >= 1f)
				{
					// Raised again on every fixed step while the factor stays at 1 and z is at
					// most 50.
					OnCamReady?.Invoke();
				}
			}

			// Maps the pointer to -0.5..0.5 from the screen centre; y is scaled by the ratio so
			// both axes use width units.
			var normalizedMousePos = new Vector2(Input.mousePosition.x / _screenDim.x - .5f,
				Input.mousePosition.y / _screenDim.y - .5f);
			normalizedMousePos.y *= _screenRatio;

			var moveDirVector = new Vector3(CrossPlatformInputManager.GetAxisRaw("Horizontal"),
				CrossPlatformInputManager.GetAxisRaw("Vertical"), 0).normalized;

			// Each step covers fixedDeltaTime*2 of the way to a point 3 units along the input. At
			// a 0.02 s step that is 4% of 3, or 0.12 units.
			Rigidbody.MovePosition(new Vector3(Mathf.Lerp(transform.position.x,
				transform.position.x + moveDirVector.x * 3f,
				Time.fixedDeltaTime * 2), Mathf.Lerp(transform.position.y,
				transform.position.y +
				moveDirVector.y * 3f, Time.fixedDeltaTime * 2), transform.position.z));

			// A pointer at the right edge (x 0.5) yaws 60°. At the top of a 1.78 screen y is about
			// 0.89, giving about 80° of pitch.
			var targetAngle = Vector3.up * normalizedMousePos.x * 120f +
				Vector3.left * normalizedMousePos.y * 90f;
			_direction.eulerAngles = targetAngle;

			Rigidbody.MoveRotation(_direction);

			Visual.localRotation = Quaternion.Slerp(Visual.localRotation, Quaternion.Euler(-targetAngle), Time.fixedDeltaTime * 3);
		}

		private void OnCollisionEnter(Collision other)
		{
			if (other.transform.CompareTag("Mouth"))
			{
				_shakeTween.Kill();
				OnHitMouth?.Invoke();
			}
			else
			{
				HitParticle.gameObject.SetActive(true);
				// The previous shake is killed so shakes don't stack.
				if (_shakeTween != null) _shakeTween.Kill();
				_shakeTween = CamTransform.DOShakePosition(0.5f, 0.4f);
				OnHitObstacle?.Invoke();
			}
		}
	}
}
