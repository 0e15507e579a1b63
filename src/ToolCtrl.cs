/*
 * Makes a dragged tool follow the pointer while the primary button is held. When the button is
 * released, it raises ToolDestroyedEvent with true and destroys itself.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ToolCtrl : MonoBehaviour
{
    public Canvas m_canvas;
    public string m_id;
    private Vector3 m_NewPosition = Vector3.zero;

    public event ToolDestroyed ToolDestroyedEvent;

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            this.m_NewPosition = Input.mousePosition;
            this.m_NewPosition = Camera.main.ScreenToWorldPoint(this.m_NewPosition);
            // Z is fixed at -0.1 rather than kept from ScreenToWorldPoint, so the tool has a set
            // depth in front of the plane.
            this.m_NewPosition.z = -0.1f;
            base.transform.position = this.m_NewPosition;
        }
        else
        {
            if (this.ToolDestroyedEvent != null)
            {
                this.ToolDestroyedEvent(true);
            }
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    public delegate void ToolDestroyed(bool state);
}
