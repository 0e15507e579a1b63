/*
 * Unity component declaring a layout serializer field and an arrangement factory field.
 */
using Beldabex;
using UnityEngine;

public class ArrangementLayoutTest : MonoBehaviour
{
    private ArrangementLayoutSerializer m_serializer;
    private ArrangementFactory m_factory;

    private void Start()
    {
    }
}
