/*
 * Moves and zooms the camera: a held mouse button pans it each frame, and the zoom gesture scales
 * its orthographic size. When more than one touch is active, the CameraLayer2D on the object named
 * Main Camera is switched off and all touches are cancelled. It is switched back on once the
 * release gesture has no touches left. Flicks are only logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

using TouchScript;
using TouchScript.Layers;
using TouchScript.Gestures;
using System;

namespace Beldabex
{
	public class MapNavigation : MonoBehaviour
	{
		public ScreenTransformGesture m_zoomGesture;
		public ScreenTransformGesture m_transformGesture;
		public ReleaseGesture m_releaseGesture;
		public FlickGesture m_flickGesture;

		public Transform pivot;
		public Transform cam;

		public float PanSpeed = 200.0f;
		public float RotationSpeed = 200.0f;
		public float ZoomSpeed = 10.0f;

		Vector3 m_lastTouchPos = new Vector3();
		void Awake()
		{
		}

		private void OnEnable()
		{
			m_zoomGesture.Transformed += ZoomHandler;
			m_transformGesture.Transformed += TransformHandler;
			m_releaseGesture.Released += ReleaseHandler;
			m_flickGesture.Flicked += FlickHandler;
			TouchManager.Instance.TouchesBegan += TouchHandler;
		}

		private void OnDisable()
		{
			m_zoomGesture.Transformed -= ZoomHandler;
			m_transformGesture.Transformed -= TransformHandler;
			m_releaseGesture.Released -= ReleaseHandler;
			m_flickGesture.Flicked -= FlickHandler;

			if (TouchManager.Instance != null)
				TouchManager.Instance.TouchesBegan -= TouchHandler;
		}

		private void TouchHandler(object sender, EventArgs e)
		{
			var manager = (ITouchManager)sender;
			// The enabled check makes this run once per multi-touch, since the layer stays off
			// until release.
			if (manager.ActiveTouches.Count > 1 && GameObject.Find("Main Camera").GetComponent<CameraLayer2D>().enabled)
			{
				GameObject.Find("Main Camera").GetComponent<CameraLayer2D>().enabled = false;

				foreach (var touch in manager.ActiveTouches)
				{
					manager.CancelTouch(touch.Id, true);
				}
			}
		}

		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
			if (Input.GetMouseButton(0))
			{
				if (Input.GetMouseButtonDown(0))
				{
					m_lastTouchPos = cam.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
				}

                // Moving the camera by the negative world delta keeps the grabbed world point
                // under the pointer; a 0.5 drag to the right shifts the camera 0.5 to the left.
                Vector3 currentTouchPos = cam.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
                Vector3 moveDelta = currentTouchPos - m_lastTouchPos;

                if (moveDelta != Vector3.zero)
				    cam.transform.position += new Vector3(-moveDelta.x, -moveDelta.y, 0.0f);

				// Sampled after the move, the same screen point maps back to the previous world
				// point, so the next frame measures only new movement.
				m_lastTouchPos = cam.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);

			}
		}

		void LateUpdate()
		{


		}
		void TransformHandler(object sender, System.EventArgs e)
		{

		}

		void FlickHandler(object sender, EventArgs e)
		{
			Debug.Log("Flicked occured");
		}

		void ZoomHandler(object sender, System.EventArgs e)
		{
			float delta = m_zoomGesture.DeltaScale;
			Debug.Log("Delta scale: " + delta);
			// A pinch scale above 1 grows the size; DeltaScale 1.1, ZoomSpeed 10 and a 0.016 s
			// frame add 0.1 * 0.16 = 0.016.
			cam.GetComponent<Camera>().orthographicSize += (delta - 1.0f) * (ZoomSpeed * Time.deltaTime);

		}

		void ReleaseHandler(object sender, System.EventArgs e)
		{
			if (m_releaseGesture.ActiveTouches.Count <= 0)
			{
				Debug.Log("Release occured");
				GameObject.Find("Main Camera").GetComponent<CameraLayer2D>().enabled = true;

			}
		}
	}
}
