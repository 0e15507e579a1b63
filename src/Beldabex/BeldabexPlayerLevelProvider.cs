using UnityEngine;
using Alvotia.Utils;

namespace Beldabex
{
    /// <summary>
    /// IValueProvider for getting the local player's experience level.
    /// </summary>
    public class BeldabexPlayerLevelProvider : IValueProvider
    {
        #region Public Methods
        /// <summary>
        /// Call this to get requested provider value.
        /// </summary>
        public float GetValue()
        {
            // This needs PlayerManager and a local player to exist; the integer level is returned
            // as a float.
            return PlayerManager.Instance.LocalPlayer.Experience.Level;
        }
        #endregion
    }

    /// <summary>
    /// IValueProvider for getting count of specfic inventory items.
    /// </summary>
    public class ResourceInventoryProvider : IValueProvider
    {
        #region Public Constructors
        public ResourceInventoryProvider(string id)
        {
            // The ID is fixed at construction; the private constructor stops creating a provider
            // without one.
            ItemID = id;
        }
        #endregion

        #region Public Properties
        public string ItemID { get; private set; }
        #endregion

        #region Private Constructors
        private ResourceInventoryProvider() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Call this to get requested provider value.
        /// </summary>
        public float GetValue()
        {
            int count = 0;
            // When TryGetCount fails, count stays 0 from its initializer, so unknown items read as
            // 0.
            PlayerManager.Instance.LocalPlayer.Resources.TryGetCount(ItemID, out count);
            return count;
        }
        #endregion
    }
}
