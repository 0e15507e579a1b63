/*
 * Fills the decor subshop's hooks for gift items: the DecorGift tag, the gift catalog, and fixed
 * icon and locked-icon path indexes, unlike the base-decor subshop, which picks its icon from the
 * arrangement's variant.
 */
using WELRIVEX;

namespace Beldabex
{
	public class DecorGiftSubshopCtrl : DecorSubshopCtrl
	{
		public override BeldabexResources.BeldabexTag EntryTag
		{
			get
			{
				return BeldabexResources.BeldabexTag.DecorGift;
			}
		}

		public override Catalog<DecorEntry> BeldabexCatalog
		{
			get
			{
				return BeldabexResources.DecorGiftCatalog;
			}
		}

		protected override int ResourcePathIndex 
		{
			get
			{
				// Gift icons always use the same default and locked paths, whatever the
				// arrangement.
				return (int)ArrangementGiftPathCatalog.ArrangementGiftResourceType.Icon;
			}
		}

		protected override int LockedResourcePathIndex
		{
			get
			{
				return (int)ArrangementGiftPathCatalog.ArrangementGiftResourceType.LockedIcon;
			}
		}
	}
}
