using WELRIVEX;

namespace Beldabex {
	public class DecorBaseSubshopCtrl : DecorSubshopCtrl {
		public ArrangementData Arrangement { get; set; }
		
		public override BeldabexResources.BeldabexTag EntryTag {
			get { return BeldabexResources.BeldabexTag.DecorBase; }
		}
		
		public override Catalog<DecorEntry> BeldabexCatalog {
			get { return BeldabexResources.DecorBaseCatalog; }
		}

		protected override int ResourcePathIndex {
			get {
				if ( Arrangement != null ) {
					// The base icon follows the current arrangement's base variant; without an
					// arrangement it shows the plain icon.
					return ArrangementBasePathCatalog.IconVariantToResourceIndex( this.Arrangement.baseVariant );
				}
				return (int)ArrangementBasePathCatalog.ArrangementBaseResourceType.Icon;
			}
		}

		protected override int LockedResourcePathIndex {
			get { return (int)ArrangementBasePathCatalog.ArrangementBaseResourceType.LockedIcon; }
		}
	}
}
