using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia
{
    /// <summary>
    /// Maintains a stack of MonoBehavior classes that implement ICameraController2D. 
    /// The top most class will maintain controll of the camera
    /// Upon IControllableCamera2D.OnRelenquishControl(), the class is removed from the 
    /// stack and the camera control is passed to the next ICameraController2D in the stack
    /// </summary>
    public class ControllableCamera2D : MonoBehaviour
    {
        /// <summary>
        /// The last entry is the controller in charge; earlier entries are waiting to regain
        /// control.
        /// </summary>
        private List<ICameraController2D> m_controllers = new List<ICameraController2D>();

        /// <summary>
        /// Set in Awake from a Camera on the same GameObject.
        /// </summary>
        public Camera camera
        {
            get; private set;
        }

        void Awake()
        {
            camera = GetComponent<Camera>();
        }

        /// <summary>
        /// Take control of the camera. As long as this ICameraController2D and all other controllers
        /// call the proper Take and Relenquish operations, the top controller builds upon what was previously set
        /// and relinquishes to the next top. The stack ensures that all changes to the camera will be undone as long as
        /// the proper operations are followed
        /// </summary>
        /// <param name="controller"></param>
        public void TakeControl(ICameraController2D controller)
        {
            // already controlling, no need to TakeControl, just exit
            if (IsControlledBy(controller))
            {
                return;
            }

            // A controller already deeper in the stack is moved to the top rather than listed
            // twice.
            if (m_controllers.Contains(controller))
            {
                m_controllers.Remove(controller);
            }

            // The current controller is stopped before the new one starts, so only one is active
            // at a time.
            if (CurrentController != null)
            {
                CurrentController.OnCameraControlStop();
            }

            m_controllers.Add(controller);
            controller.OnCameraControlStart();
        }

        /// <summary>
        /// Null when no controller is registered.
        /// </summary>
        public ICameraController2D CurrentController
        {
            get { return m_controllers.Count > 0 ? m_controllers[m_controllers.Count - 1] : null; }
        }

        public bool IsControlledBy(ICameraController2D controller)
        {
            return controller == CurrentController;
        }

        /// <summary>
        /// Pass control to the previous ICameraController2D in the stack
        /// </summary>
        /// <param name="controller"></param>
        public void RelinquishControl(ICameraController2D controller)
        {
            // Controllers not in the stack are ignored. Removing the top one stops it and restarts
            // the next one down. Removing a waiting one gets no callbacks, since it was not
            // active.
            if (m_controllers.Contains(controller))
            {
                if (IsControlledBy(controller))
                {
                    controller.OnCameraControlStop();
                    m_controllers.RemoveAt(m_controllers.Count - 1);
                    if (CurrentController != null)
                    {
                        CurrentController.OnCameraControlStart();
                    }
                }
                else
                {
                    m_controllers.Remove(controller);
                }
            }
        }

        public Vector2 position
        {
            get { return camera.transform.position; }
        }

        /// <summary>
        /// Only the current controller may move the camera; calls from others are ignored. The z
        /// position is kept, so 2D moves never change the camera's depth.
        /// </summary>
        public void SetPosition(ICameraController2D controller, Vector2 position)
        {
            if (IsControlledBy(controller))
            {
                var pos = camera.transform.position;
                pos.x = position.x;
                pos.y = position.y;
                camera.transform.position = pos;
            }
        }

        public float orthographicSize
        {
            get { return camera.orthographicSize; }
        }

        /// <summary>
        /// Same rule as SetPosition: only the current controller changes the size.
        /// </summary>
        public void SetOrthographicSize(ICameraController2D controller, float size)
        {
            if (IsControlledBy(controller))
            {
                camera.orthographicSize = size;
            }
        }
    }
}
