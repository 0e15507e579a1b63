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
					// arrangement it shows the round variant.
					return ArrangementBasePathCatalog.IconVariantToResourceIndex( this.Arrangement.baseVariant );
				}
				return (int)ArrangementData.BaeseVariantType.Round;
			}
		}

		protected override int LockedResourcePathIndex {
			get { return (int)ArrangementData.BaeseVariantType.RoundDisabled; }
		}
	}
}
