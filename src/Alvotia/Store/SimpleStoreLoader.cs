/*
 * Builds store catalogues from a JSON text asset loaded from Resources at m_filePath. The file
 * must hold a top-level array of catalogue objects. Each one is created by the base CreateEntry
 * and gets one package per element of its "Packages" array. Finished catalogues go to the loadable
 * in file order. Load returns false, having added nothing, when the asset, the parse result or the
 * top-level array fails validation, and true otherwise.
 */
using System;
using System.Diagnostics;

using Alvotia.Parsing;
using Alvotia.Cataloging;

using SimpleJSON;
using WELRIVEX;
using UnityEngine;

namespace Alvotia.Store
{
	public class SimpleStoreLoader<CatalogueType, PackageType> : SimpleLoader<CatalogueType>
		where CatalogueType : StoreCatalogue, new()
		where PackageType : StorePackageData
	{
		public SimpleStoreLoader() : base()
		{
		}

		public override bool Load (ILoadable<CatalogueType> loadable)
		{
			// Each validity check passes the validator the current source line number, taken from
			// a stack trace.
			TextAsset textFile = (TextAsset)Resources.Load(m_filePath, typeof(TextAsset));
			if (JsonUtil.IsNodeValid(textFile, new StackTrace(true).GetFrame(0).GetFileLineNumber()) == false)
			{
				return false;
			}

			JSONNode node = JSON.Parse(textFile.text);
			if (JsonUtil.IsNodeValid(node, new StackTrace(true).GetFrame(0).GetFileLineNumber()) == false)
			{
				return false;
			}

			JSONArray nodeArray = node.AsArray;
			if (JsonUtil.IsNodeValid(nodeArray, new StackTrace(true).GetFrame(0).GetFileLineNumber()) == false)
			{
				return false;
			}

			foreach (JSONNode catalogueNode in nodeArray)
			{
				CatalogueType catalogue = CreateEntry(catalogueNode);

				JSONArray nodePackages = catalogueNode["Packages"].AsArray;
				foreach (JSONNode packageNode in nodePackages)
				{
					PackageType package = CreatePackage(packageNode);
					// All of a catalogue's packages are added before the catalogue goes to the
					// loadable.
					catalogue.Add(package);
				}

				loadable.Add(catalogue);
			}

			return true;
		}

		protected override CatalogueType CreateEntry(JSONNode node)
		{
			CatalogueType catalogue = base.CreateEntry(node);

			return catalogue;
		}

		/// <summary>
		/// PackageType needs a public constructor that takes the ID string, because
		/// Activator.CreateInstance looks it up at run time. String fields use string.Empty as
		/// their fallback, and integer fields are read as int and stored in float properties.
		/// </summary>
		protected virtual PackageType CreatePackage(JSONNode node)
		{
			PackageType package = (PackageType)Activator.CreateInstance(typeof(PackageType), new object[1]{ JsonUtil.ValidateString(node["ID"], string.Empty) });
			package.Name = JsonUtil.ValidateString(node["Name"], string.Empty);
			package.Description = JsonUtil.ValidateString(node["Description"], string.Empty);
			package.Tag = node["Tag"].AsInt;

			package.ResourceID = JsonUtil.ValidateString(node["ResourceID"], string.Empty);
			package.CurrencyResourceID = JsonUtil.ValidateString(node["CurrencyResourceID"], string.Empty);
			package.DefaultPurchaseID = JsonUtil.ValidateString(node["DefaultPurchaseID"], string.Empty);
			package.SalePurchaseID = JsonUtil.ValidateString(node["SalePurchaseID"], string.Empty);
			package.DefaultPrice = node["DefaultPrice"].AsInt;
			package.SalePrice = node["SalePrice"].AsInt;
			package.DefaultAmount = node["DefaultAmount"].AsInt;
			package.SaleAmount = node["SaleAmount"].AsInt;
			package.SaleEndDate = JsonUtil.ValidateString(node["SaleEndDate"], string.Empty);
			package.ContentSpriteID = JsonUtil.ValidateString(node["ContentSpriteID"], string.Empty);
			package.BadgeID = JsonUtil.ValidateString(node["BadgeID"], string.Empty);
			return package;
		}
	}
}
