/*
 * Builds an EconomyConverter from the manifest's "economy" node: the node is dumped to a JSON
 * string with TinyJSON and parsed by EconomyConverterJsonSerializer. A null manifest throws
 * ArgumentNullException before anything is read.
 */
using Jalnodor.Libraries;
using Jalnodor.Libraries.Magic;
using System;

namespace Beldabex
{
    public class ManifestEconomyConverterSerializer
    {
        public ManifestEconomyConverterSerializer()
        {
        }

        public static Alvotia.Economy.EconomyConverter CreateConverter(Manifest manifest)
        {
            if (manifest == null)
            {
                throw new ArgumentNullException("manifest");
            }

            var rootEconomyObj = manifest.GetValue<object>(null, new string[] { "economy" });
            var json = TinyJSON.JSON.Dump(rootEconomyObj);
            var converter = EconomyConverterJsonSerializer.CreateConverter(json);

            return converter;
        }
    }
}
