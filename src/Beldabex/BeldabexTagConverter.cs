using Alvotia;

namespace Beldabex
{
	//DataTag is an int for optimization
	//TagConverter should convert ints to tag and vice versa to avoid magic numbers

	public class BeldabexTagConverter : ITagConverter
	{
		/// <summary>
		/// Created lazily on first Get; no locking, so Get expects a single thread.
		/// </summary>
		static BeldabexTagConverter Instance;
		
		public static BeldabexTagConverter Get()
		{
			if (Instance == null)
				Instance = new BeldabexTagConverter();
			
			return Instance;
		}
		
		public string TagToString(int intTag)
		{
			// Casts straight to the enum, so an int outside it is passed through unchecked.
			return BeldabexResources.TagToString((BeldabexResources.BeldabexTag)intTag);
		}
		
		public int StringToTag(string stringTag)
		{
			return (int)BeldabexResources.StringToTag(stringTag);
		}
	}
}
