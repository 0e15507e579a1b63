using Alvotia;
using UnityEngine;
using UnityEngine.Events;
using Beldabex;

/// <summary>
/// Overworld flower UI ctrl.
/// This class is used to bring information back and forth between UI and the game view
/// </summary>
public class OverworldFlowerUICtrl : MonoBehaviour 
{
    // Public Variables
    public Canvas m_canvas;
    public string m_id;

    // Serialized Variables
    [SerializeField]
    private GameObject m_usedItemIndicator;

    // Protected or Private Variables
    private Vector3 m_NewPosition = Vector3.zero;

    // Public Events
    public delegate void UIStateInfo(bool active);

    // Events and Properties
    public event UIStateInfo UIDestroyedEvent;
    public bool InScreenSpace { get; set; }

    /// <summary>
    /// Method is called every frame, tracking the mouse position
    /// and the click 
    /// </summary>
    void Update()
    {
        // Track the position mouse position
        if( Input.GetMouseButton( 0 ) )
        {
			// Move UI to mouse
			m_NewPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Convert the Mouse position to screen point
            if( InScreenSpace )
            {
                // Adjust the mouse position if this is UI
                m_NewPosition = Camera.main.WorldToScreenPoint( m_NewPosition );
            }

            // Make it so the UI is one layer ahead of the current plane
            m_NewPosition.z = -0.0001f;

            // Set position
            transform.position = m_NewPosition;
        }
        else
        {
            // Event to throw away UI
            if( UIDestroyedEvent != null )
            {
                // The handler receives true whenever the indicator is thrown away.
                UIDestroyedEvent(true);
            }

            // Destroy the UI
            Destroy( gameObject );
        }
    }
}
