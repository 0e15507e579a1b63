/*
 * An item that, besides the id and tag from ItemData, keeps a settable count of how many units are
 * stored. The count starts at zero unless the constructor is given a value.
 */
using Alvotia.Inventory;

namespace Beldabex
{
	#region Public Classes and Structures
	public class StorableItemData : ItemData
	{
		#region Public: Method
		public StorableItemData(string id, int tag, int stored) : base(id, tag)
		{ 
			m_stored = stored; 
		}

		public StorableItemData(string id, int tag) : this(id, tag, 0) 
		{
			m_stored = 0;
		}
		#endregion

		#region Public: Properties
		public int Stored
		{
			get { return m_stored; }
			set { m_stored = value; }
		}
		#endregion

		#region Protected: Members
		protected int m_stored;
		#endregion
	}
	#endregion
}
