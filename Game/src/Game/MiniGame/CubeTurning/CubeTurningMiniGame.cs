/*
 * Picks a random target side, shows its picture on the target mesh, and rescrambles cubes that
 * already show it. Each new tap or click is cast from the main camera against cubeLayer up to 18
 * units. A hit cube is turned one quarter, and the round ends with a clap once every cube reports
 * the target side.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CubeTurning
{
	public class CubeTurningMiniGame : BaseMiniGame
	{
		[Header("References")]
		[SerializeField] public TurningCube[] cubes;
		[SerializeField] public Material[] targetPictureMaterials;

		[SerializeField] public MeshRenderer targetPictureMesh;
		[SerializeField] public Animator babyAnimator;

		[Header("Config")]
		[SerializeField] public LayerMask cubeLayer;

		public event Action OnTappedOnce;
		public event Action<Vector3> OnRequestTutorial;
		public event Action<float> OnProgressChanged;

		private static readonly int Clap = Animator.StringToHash("clap");

		private TurningCube.Side _targetSide;

		protected override void OnMiniGameStart()
		{
			base.OnMiniGameStart();

			ScrambleCubes();
		}

		private void Update()
		{
			if (IsCompleted || IsWaitingForEnd) return;
			bool hasInteraction = Application.isMobilePlatform ? Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0);

			if (!hasInteraction) return;
			var cameraToUse = Camera.main;
			var pos = Application.isMobilePlatform ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
			Ray ray = cameraToUse.ScreenPointToRay(pos);
			if (!Physics.Raycast(ray, out var hit, 18f, cubeLayer)) return;
			// The hit collider sits below the cube, so the search starts at its parent and goes up
			// from there.
			var turningCube = hit.transform.parent.GetComponentInParent<TurningCube>();
			turningCube.TurnCube();
			// A cube's side changes as soon as the turn starts, so the win can fire while the last
			// turn is still animating.
			if (!CheckFinish()) return;

			babyAnimator.SetTrigger(Clap);
			FinishMiniGame(1f);
		}

		/// <summary>
		/// Returns true for an empty cubes array.
		/// </summary>
		private bool CheckFinish()
		{
			foreach (var turningCube in cubes)
			{
				if (turningCube.side != _targetSide) return false;
			}

			return true;
		}

		private void ScrambleCubes()
		{
			var listOfTargetSides = (TurningCube.Side[])Enum.GetValues(typeof(TurningCube.Side));
			var index = UnityEngine.Random.Range(0, listOfTargetSides.Length);
			_targetSide = listOfTargetSides[index];
			// Materials are indexed by the Side value, so the array needs one entry per side, in
			// enum order.
			targetPictureMesh.sharedMaterial = targetPictureMaterials[(int)_targetSide];

			for (int i = 0; i < cubes.Length; i++)
			{
				var cube = cubes[i];
				// Each retry draws a side from 0 to 3, so a cube can still show the target after
				// three tries.
				int attempts = 3;
				while (cube.side == _targetSide && attempts > 0)
				{
					cube.GetScrambled();
					attempts--;
				}
			}
		}
	}

}
