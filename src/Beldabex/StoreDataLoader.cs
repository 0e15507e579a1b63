/*
 * Builds a StoreData object from store JSON. It reads a "products" array into a catalog keyed by
 * product ID, then reads a "stores" array in which each entry becomes a StoreCatalogue of
 * packages. Each package is filled in by looking up its purchase IDs in the product catalog, so
 * products are always parsed before stores. The method returns null if the root, the products
 * array or the stores array fails JsonUtil.IsNodeValid. The three Create methods are virtual, so a
 * subclass can change how each node becomes an object.
 */
namespace Beldabex
{
    using Alvotia.Store;
    using WELRIVEX;
    using System.Collections.Generic;

    /// <summary>
    /// Handles formatting the configuration of the Stores, Catalogues and Products as defined
    /// in the json file that gets pulled down from the server.
    /// </summary>
    public class StoreDataLoader
	{
        /// <summary>
        /// Any failed validation returns null rather than a partly filled StoreData, so callers
        /// only need to check for null.
        /// </summary>
        public virtual StoreData CreateConfigFromJson(string json)
        {
            SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(json);
            // The current source line number is read from a StackTrace frame and passed to
            // IsNodeValid with the node. Without debug symbols the line number comes back as 0.
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(jsonNode, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            StoreData storeData = new StoreData();
            // Product keys are lower-case ("products", "id", "name" and so on), while store,
            // catalogue and package keys use capitals ("Packages", "ID", "Name"), so the two
            // spellings must stay as they are.
            SimpleJSON.JSONArray productNode = jsonNode["products"].AsArray;
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(productNode, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            storeData.StoreProducts = new Catalog<StoreProductData>();
            foreach (SimpleJSON.JSONNode productData in productNode)
            {
                StoreProductData storeProduct = this.CreateProduct(productData);
                // A null product is skipped. For a duplicate ID the first product read is kept and
                // later ones are dropped; for example, two entries with id "gem_pack" keep only
                // the first.
                if (storeProduct != null && !storeData.StoreProducts.ContainsKey(storeProduct.ID))
                {
                    storeData.StoreProducts[storeProduct.ID] = storeProduct;
                }
            }

            // Stores must be read after products because CreatePackage looks up each package's
            // purchase IDs in storeData.StoreProducts.
            SimpleJSON.JSONArray storeNode = jsonNode["stores"].AsArray;
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(storeNode, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            foreach (SimpleJSON.JSONNode catalogData in storeNode)
            {
                StoreCatalogue storeCatalog = this.CreateCatalog(catalogData);
                // Each entry of a store's "Packages" array becomes one package, resolved against
                // the products parsed above.
                SimpleJSON.JSONArray packageNode = catalogData["Packages"].AsArray;
                foreach (SimpleJSON.JSONNode packageData in packageNode)
                {
                    storeCatalog.Add(this.CreatePackage(packageData, storeData.StoreProducts));
                }

                storeData.Add(storeCatalog);
            }

            return storeData;
        }

        /// <summary>
        /// Every string field goes through ValidateString with string.Empty as its fallback. Tag
        /// and the two values come straight from SimpleJSON's AsInt and AsFloat.
        /// </summary>
        protected virtual StoreProductData CreateProduct(SimpleJSON.JSONNode node)
        {
            return new StoreProductData() { ID = Alvotia.Parsing.JsonUtil.ValidateString((string)node["id"], string.Empty), 
                                            Name = Alvotia.Parsing.JsonUtil.ValidateString((string)node["name"], string.Empty),
				                            Description = Alvotia.Parsing.JsonUtil.ValidateString((string)node["description"], string.Empty),
				                            UnityProductType = Alvotia.Parsing.JsonUtil.ValidateString((string)node["productType"], string.Empty), 
				                            Tag = node["tag"].AsInt,  
									        m_contentType = Alvotia.Parsing.JsonUtil.ValidateString((string)node["contentType"], string.Empty), 
									        m_costType = Alvotia.Parsing.JsonUtil.ValidateString((string)node["costType"], string.Empty), 
									        m_contentValue = node["contentValue"].AsFloat, 
									        m_costValue = node["costValue"].AsFloat
            };
        }

        protected virtual StoreCatalogue CreateCatalog(SimpleJSON.JSONNode node)
        {
			StoreCatalogue catalog = new StoreCatalogue((string)node["ID"]) { Name = Alvotia.Parsing.JsonUtil.ValidateString((string)node["Name"], string.Empty),
				                                                      Description = Alvotia.Parsing.JsonUtil.ValidateString((string)node["Description"], string.Empty),
				                                                      Tag = node["Tag"].AsInt
                                                                    };

            return catalog;
        }

        /// <summary>
        /// IsActive is true when the "IsActive" value is empty, so a package without that key
        /// counts as active; otherwise it takes the parsed bool. Display data, price and amount are
        /// copied from the product whose ID equals DefaultPurchaseID.
        /// </summary>
        protected virtual StorePackageData CreatePackage(SimpleJSON.JSONNode node, System.Collections.Generic.Dictionary<string, StoreProductData> products)
        {
            StorePackageData package = new StorePackageData((string)node["ID"]);
            package.DefaultPurchaseID = Alvotia.Parsing.JsonUtil.ValidateString((string)node["DefaultPurchaseID"], string.Empty);
            package.SalePurchaseID = Alvotia.Parsing.JsonUtil.ValidateString((string)node["SalePurchaseID"], string.Empty);
            package.SaleEndDate = Alvotia.Parsing.JsonUtil.ValidateString((string)node["SaleEndDate"], string.Empty);
            package.ContentSpriteID = Alvotia.Parsing.JsonUtil.ValidateString((string)node["ContentSpriteID"], string.Empty);
            package.BadgeID = Alvotia.Parsing.JsonUtil.ValidateString((string)node["BadgeID"], string.Empty);
            package.IsActive = string.IsNullOrEmpty(node["IsActive"].Value) ? true : node["IsActive"].AsBool;
            StoreProductData productData = null;
            products.TryGetValue(package.DefaultPurchaseID, out productData);
            if (productData != null)
            {
                package.Name = productData.Name;
                package.Description = productData.Description;
	            package.Tag = productData.Tag;
                package.ProductType = productData.UnityProductType;
                package.ResourceID = productData.m_contentType;
                package.CurrencyResourceID = productData.m_costType;
                package.DefaultPrice = productData.m_costValue;
                package.DefaultAmount = productData.m_contentValue;
            }
            else if (UnityEngine.Debug.isDebugBuild)
            {
                // An unknown DefaultPurchaseID is logged only in debug builds. In release builds
                // the package is returned without product data and nothing is logged.
                UnityEngine.Debug.LogErrorFormat("Product with ID {0} does not exist in the product catalog.", package.DefaultPurchaseID);
            }

            productData = null;
            // The sale lookup fills only SalePrice and SaleAmount. A missing or unknown
            // SalePurchaseID leaves them unset and logs nothing.
            products.TryGetValue(package.SalePurchaseID, out productData);
            if (productData != null)
            {
                package.SalePrice = productData.m_costValue;
                package.SaleAmount = productData.m_contentValue;
            }

            return package;
        }
    }
}
