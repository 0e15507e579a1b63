/*
 * Base for the camera's navigation states, built on WELRIVEX.State. Init looks for a
 * NavigationCtrl on the same GameObject when none was assigned, and OnEnter logs the state's ID
 * when debugging is on. The virtual hooks for focusing, moving, bounds updates and outside camera
 * control all do nothing here, so a state that doesn't override one ignores that call.
 */
using UnityEngine;

namespace Beldabex
{
    public abstract class NavigationState : WELRIVEX.State
    {
        /// <summary>
        /// These numbers are what states store as StateID in SetStateID; OnEnter casts the ID back
        /// to this enum to print its name.
        /// </summary>
        public enum NavigationStateID
        {
            Undefined = -1,
            FreeRoam = 0,
            EditMap = 1,
            EditEntity = 2
        }

        public bool m_allowDebug;

        /// <summary>
        /// Can be set in the inspector; Init falls back to GetComponent when it is left empty.
        /// </summary>
        [SerializeField]
        protected NavigationCtrl m_controller;
        
        protected NavigationState()
        {
            
        }
        
        protected override void Init()
        {
            base.Init();
            
            // If the GameObject has no NavigationCtrl, the field stays null after this lookup.
            if (m_controller == null)
            {
                m_controller = GetComponent<NavigationCtrl>();
            }
        }
        
        public override void OnEnter()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("NavState.OnEntered: {0}", (NavigationStateID)m_stateID);
            }
        }
        
        public virtual void FocusOnTarget(Transform target)
        {
            
        }

        public virtual void FocusOnEntity(MapEntityCtrl target)
        {

        }

        public virtual void MoveTo(float x, float y)
        {

        }

        public virtual void MoveTo(float x, float y, float zoom)
        {

        }

        public virtual void UpdateBounds(NavigationCtrl target)
        {

        }
    
        public virtual void OnCameraControlStart()
        {
            
        }

        public virtual void OnCameraControlStop()
        {

        }
    }
}

/* Class: NavigationState
 * 
 * Super: State
 * 
 * Description: Base class navigation states for the game Camera.
 * 
 * Public Functions:
 * [=====================================================================================]
 * | Signature                                |   Description                            |
 * [=====================================================================================]
 * | protected NavigationState()              | Default Constructor.                     |
 * | public override void OnEnter()           | Entry Point of state                     |
 * | -------------------------------------------------------------------------------------|
 * | public virtual void FocusOnTarget        |                                          |
 * | public virtual void OnCameraControlStart |                                          |
 * | -------------------------------------------------------------------------------------|
 * |                                                                                      |
 * [=====================================================================================]
 * 
 */
