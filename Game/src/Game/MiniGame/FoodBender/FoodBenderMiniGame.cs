/*
 * Runs a game in which the player steers a spoon from a spawn point to a baby's mouth. The spoon's
 * events are hooked up only while this is enabled. Hitting an obstacle fails the game, while
 * reaching the mouth finishes it after 1.4 s and moves on to the next spawn point. The 30 s
 * play-time event stops head tracking and reports the mouth's viewport position, and the
 * camera-ready event arms the stop check in Update. Each frame Update eases the baby's Blend value
 * from the spoon's angle under the head and, while playing, turns the head toward the spoon.
 */
using System;
using DG.Tweening;
using Deform;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Game.MiniGame.FoodBender
{
	public class FoodBenderMiniGame : BaseMiniGame
	{
		public Spoon Spoon;
		public Transform Mouth;
		public Animator BabyAnimator;
		/// <summary>
		/// The hash is computed once and shared, so the float parameter is set without a string
		/// lookup.
		/// </summary>
		private static readonly int Blend = Animator.StringToHash("Blend");
		public HeadIKRotator HeadIKRotator;
		public Transform SpawnPoints;
		public ParticleSystem[] CryParticles;
		private bool _playing;
		private bool _spoonReady;

		private int TargetIndex { get; set; }

		public event Action<Vector2> OnMouthPosViewport;

		private void OnEnable()
		{
			Spoon.OnTargetPlayTime += Spoon_OnTargetPlayTime;
			Spoon.OnCamReady += Spoon_OnCamReady;
			Spoon.OnHitObstacle += Spoon_OnHitObstacle;
			Spoon.OnHitMouth += Spoon_OnHitMouth;
		}

		private void OnDisable()
		{
			Spoon.OnTargetPlayTime -= Spoon_OnTargetPlayTime;
			Spoon.OnCamReady -= Spoon_OnCamReady;
			Spoon.OnHitObstacle -= Spoon_OnHitObstacle;
			Spoon.OnHitMouth -= Spoon_OnHitMouth;
		}

		private void Spoon_OnTargetPlayTime()
		{
			_playing = false;

			var viewPoint = Camera.main.WorldToViewportPoint(Mouth.position);
			OnMouthPosViewport?.Invoke(viewPoint);
		}

		private void Spoon_OnCamReady()
		{
			_spoonReady = true;
		}

		private void Spoon_OnHitObstacle()
		{
			_playing = false;
			Spoon.Playing = false;
			FailMiniGame(0f);
		}

		private void Spoon_OnHitMouth()
		{
			BabyAnimator.SetFloat(Blend, 0);
			BabyAnimator.SetBool("Idle", false);
			BabyAnimator.SetBool("Clap", false);
			BabyAnimator.SetBool("Lose", false);

			Spoon.Visual.DOScale(0f, 0.02f).SetEase(Ease.OutBack);
			Spoon.TrailObject.gameObject.SetActive(false);

			// Wraps around the spawn points: with 3 of them, index 2 becomes 0. The next
			// OnMiniGameStart uses the new index.
			TargetIndex = (TargetIndex + 1) % SpawnPoints.childCount;
			FinishGame(1.4f);
		}

		protected override void OnMiniGameStart()
		{
			_playing = true;
			_spoonReady = false;
			var spawnPoint = SpawnPoints.GetChild(TargetIndex);
			Spoon.Initialize(spawnPoint.position, spawnPoint.rotation);
			Spoon.Playing = true;
		}

		private void Update()
		{
			var animationDistance = HeadIKRotator.transform.position - Spoon.transform.position;
			var animationProgress = Vector3.Angle(Vector3.down, animationDistance);
			float blend = BabyAnimator.GetFloat(Blend);
			// An angle of 180 (spoon straight below the head) gives 0 and 120 gives 1, so 150
			// eases Blend toward 0.5 over 0.3 s.
			DOTween.To(() => blend, x => blend = x, Mathf.Clamp01(Mathf.InverseLerp(180, 120, animationProgress)), 0.3f)
				.OnUpdate(() => BabyAnimator.SetFloat(Blend, blend));

			if (_playing)
			{
				var distNormalized = Mathf.Clamp01(Mathf.InverseLerp(0f, 10f, animationDistance.magnitude));
				// The tilt shrinks with distance: 10° at 0 units, 5° at 5 units, and 0° from 10
				// units on. The look point sits half a unit back along the tilted spoon forward.
				var angle = Mathf.Lerp(10f, 0f, distNormalized);
				var rotationOffset = Quaternion.AngleAxis(angle, Vector3.right);

				HeadIKRotator.LookAt(0, 1.0f, Spoon.transform.position - rotationOffset * Spoon.transform.forward * 0.5f);
			}

			if (!_playing) return;

			var vectorToTarget = HeadIKRotator.transform.position - Spoon.transform.position;
			var angleToTarget = Vector3.Angle(vectorToTarget, Vector3.down);
			// Once the camera is ready, input stops as soon as the spoon rises above the head's
			// height.
			if (angleToTarget < 90f && _spoonReady)
			{
				Spoon.Playing = false;
			}
		}

		private void FinishGame(float delay)
		{
			_playing = false;
			Spoon.Playing = false;

			FinishMiniGame(delay);
		}

		public override void SkipMiniGame()
		{
			HeadIKRotator.LookAt(0, 0, Mouth.position);
			FinishGame(1.4f);
		}
	}
}
