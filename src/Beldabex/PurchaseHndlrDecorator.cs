/*
 * Component that holds two resource path catalogs assigned in the inspector and exposes them
 * through read-only properties.
 */
using Alvotia;
using Alvotia.Cataloging;
using WELRIVEX;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class PurchaseHndlrDecorator : MonoBehaviour
	{
		private PurchaseHndlr m_handler = null;

		[SerializeField] private ResourcePathCatalog m_catalogOne;
		[SerializeField] private ResourcePathCatalog m_catalogTwo;

		public ResourcePathCatalog CatalogOne { get { return m_catalogOne; } }

		public ResourcePathCatalog CatalogTwo { get { return m_catalogTwo; } }
	}
}
