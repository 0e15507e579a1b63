/*
 * A catalog entry with an added target count, which the certificate loader fills in.
 */
namespace Beldabex
{
    using WELRIVEX;

    public class CertificateEntry : CatalogEntry
    {
        public CertificateEntry(string id) : base(id) {}

        public int TargetCount { get; set; }
    }
}
