/*
 * Keeps which of four picture sides a cube shows. A tap turns it a quarter turn about local X with
 * a short tween and ignores further taps until that turn ends. A scramble sets a random side at
 * once.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CubeTurning
{
	public class TurningCube : MonoBehaviour
	{
		public int ClickCount { get; private set; }
		public Side side;
		private Tween _turnTween;
		private bool _canTurn = true;

		private void Awake()
		{
			
		}

		public void TurnCube()
		{
			if (!_canTurn) return;
			_canTurn = false;
			ClickCount++;
			// The side follows the click count modulo 4; five clicks give 1, Monkey.
			side = (Side)(ClickCount % 4);
			var nextRotation = transform.localRotation.eulerAngles + new Vector3(90f, 0f, 0f);
			_turnTween?.Complete();
			_turnTween = transform.DOLocalRotate(nextRotation, 0.2f)
				.SetEase(Ease.OutBack)
				.OnStart(() => { })
				.OnComplete(() => { _canTurn = true; });
		}

		public void GetScrambled()
		{
			ClickCount = UnityEngine.Random.Range(0, 4);
			side = (Side)ClickCount;
			transform.rotation = Quaternion.Euler(ClickCount * 90f, 0f, 0f);
		}

		public enum Side
		{
			Sheep,
			Monkey,
			Alphabet,
			Numbers
		}
	}
}
