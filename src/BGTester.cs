/*
 * Logs a message whenever a pointer is released over this object, and does nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BGTester : MonoBehaviour, IPointerUpHandler
{
    void Start ()
    {
	
	}
	
	void Update ()
    {
	}

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("BGTester: OnPointerUp");
    }
}
