/*
 * Unity component holding a flower shop serializer and an arrangement factory, neither assigned
 * here; Start is empty.
 */
using UnityEngine;

public class ArrangementDataTest : MonoBehaviour
{
	private Beldabex.FlowerShopSerializer m_serializer;
	private Beldabex.ArrangementFactory m_factory;
	
	private void Start()
	{
	}
}
