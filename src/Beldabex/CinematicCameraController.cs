using Alvotia;
using System;
using System.Collections;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Controller that handles cinematic movements of the overworld camera. Performing a cinematic move activates an
	/// input blocker to prevent player interactions with the overworld during the movement. The camera eases its
	/// position, and optionally its orthographic size, from its start values to the destination over the move time.
	/// </summary>
	public class CinematicCameraController : MonoBehaviour, ICameraController2D
	{
        public static CinematicCameraController Main { get; private set; }

		[SerializeField]
		private ControllableCamera2D m_controllableCamera;

		[SerializeField]
		private GameObject m_inputBlocker;

		/// <summary>
		/// Whether or not the controller is moving the camera around.
		/// </summary>
		public bool IsMoving { get; private set; }

		public Action<CinematicCameraController> OnStartMoving;
		public Action<CinematicCameraController> OnStopMoving;

		private Coroutine MoveCoroutine;

		/// <summary>
		/// Move the camera to an x and y position at the given time and speed.
		/// </summary>
		/// <param name="x">The x coordinate to move to.</param>
		/// <param name="y">The y coordinate to move to.</param>
		/// <param name="time">The amount of time in seconds the move should take to complete.</param>
		/// <param name="speed">The speed of the move in meters per second.</param>
		public void MoveTo(float x, float y, float time, float speed)
		{
			StopMoving();

			MoveCoroutine = StartCoroutine(Move(new Vector2(x, y), null, time, speed));
		}

		/// <summary>
		/// Move the camera to an x and y position at the given time and speed.
		/// </summary>
		/// <param name="x">The x coordinate to move to.</param>
		/// <param name="y">The y coordinate to move to.</param>
		/// <param name="orthographicSize">The orthographic size to zoom to.</param>
		/// <param name="time">The amount of time in seconds the move should take to complete.</param>
		/// <param name="speed">The speed of the move in meters per second.</param>
		public void MoveTo(float x, float y, float orthographicSize, float time, float speed)
		{
			StopMoving();

			MoveCoroutine = StartCoroutine(Move(new Vector2(x, y), orthographicSize, time, speed));
		}

		/// <summary>
		/// Stop the camera from moving
		/// </summary>
		public void StopMoving()
		{
			// Does nothing when no move is running, so calls from OnDisable, OnCameraControlStop
			// and the end of Move are harmless.
			if (IsMoving)
			{
				IsMoving = false;

				// Control is released before callbacks run, so listeners see a camera that is free
				// again.
				m_controllableCamera.RelinquishControl(this);

				if (MoveCoroutine != null)
				{
					StopCoroutine(MoveCoroutine);
					MoveCoroutine = null;
				}

				if (OnStopMoving != null)
				{
					OnStopMoving(this);
				}

				if (m_inputBlocker != null)
				{
					m_inputBlocker.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Eases from the position and size read when control is taken to the target, using sine
		/// in-out.
		/// </summary>
		private IEnumerator Move(Vector2 targetPosition, float? targetOrthographicSize, float moveTime, float moveSpeed)
		{
			IsMoving = true;

			// A zero or negative time with a positive speed uses the distance-based time. With no
			// positive speed the given time is used as it is.
			if (moveSpeed > 0)
			{
				var distance = Vector2.Distance(targetPosition, m_controllableCamera.position);
				var altMoveTime = distance / moveSpeed;

				if (moveTime > 0)
				{
					moveTime = Mathf.Min(moveTime, altMoveTime);
				}
				else
				{
					moveTime = altMoveTime;
				}
			}

			m_controllableCamera.TakeControl(this);

			var startPosition = m_controllableCamera.position;
			var startOrthographicSize = m_controllableCamera.orthographicSize;

			var tweener = TweenerFactory.CreateTweener(TweenerType.EaseSineInOut);

			if (m_inputBlocker != null)
			{
				m_inputBlocker.gameObject.SetActive(true);
			}

			if (OnStartMoving != null)
			{
				OnStartMoving(this);
			}

			var t = 0.0f;
		
			// With a move time of zero or less the loop never runs, the camera is not moved, and
			// the move stops at once.
			while (t < moveTime)
			{
				// Waits a frame before each step, so the first eased position is applied on the
				// next frame.
				yield return null;

				// If another controller has taken the camera, the move ends early without snapping
				// to the target.
				if (m_controllableCamera.IsControlledBy(this))
				{
					t += Time.deltaTime;

					var ratio = moveTime > 0 ? Mathf.Clamp01(t / moveTime) : 1;
					var progress = tweener.ProcessRatio(ratio);

					m_controllableCamera.SetPosition(this, Vector2.Lerp(startPosition, targetPosition, progress));

					if (targetOrthographicSize != null)
					{
						m_controllableCamera.SetOrthographicSize(this, Mathf.Lerp(startOrthographicSize, targetOrthographicSize.Value, progress));
					}
				}
				else
				{
					break;
				}
			}

			StopMoving();
		}

		public void OnCameraControlStart()
		{
        }

		/// <summary>
		/// Losing camera control ends the move, which also hides the input blocker.
		/// </summary>
		public void OnCameraControlStop()
		{
			if (IsMoving)
			{
				StopMoving();
			}
		}

		private void Awake()
		{
            // The first instance to wake becomes Main; later ones leave it unchanged.
            if(Main == null)
            {
                Main = this;
            }
		}

        private void OnDestroy()
        {
            if(Main == this)
            {
                Main = null;
            }
        }

        private void OnDisable()
		{
			StopMoving();
		}
	}
}
