/*
 * Inventory data for a decor item that tracks shipping through its purchase time; the default
 * DateTime means the item is not shipping.
 */
using System;
using UnityEngine;
using Alvotia.Inventory;

namespace Beldabex
{
    public class DecorItemData : ItemData
    {
        protected DateTime m_purchaseTime = default(DateTime);

        public DecorItemData(ref DecorItemData data) : this(data.ID, data.Tag, data.PurchaseTime)
        {
        }

        public DecorItemData() : this(string.Empty, -1)
        {
        }

        public DecorItemData(string id, int tag) : this(id, tag, default(DateTime))
        {
        }

        public DecorItemData(string id, int tag, DateTime purchaseTime) : base(id, tag)
        {
            m_purchaseTime = purchaseTime;
        }

        public DateTime PurchaseTime { get { return m_purchaseTime; } }

        public bool IsShipping { get { return m_purchaseTime != default(DateTime); } }

        public void RecieveShipment()
        {
            // Resetting to the default value is what marks the item as no longer shipping.
            m_purchaseTime = default(DateTime);
        }

        public TimeSpan GetShippingTimeRemaining(int shippingTime)
        {
            if (IsShipping)
            {
                TimeSpan timeRemaining = Alvotia.DateTimeHelper.GetTimeRemaining(PurchaseTime, shippingTime);

                return (timeRemaining > TimeSpan.Zero) ? timeRemaining : TimeSpan.Zero;
            }

            // An item that is not shipping reports the full time, read as minutes, so 30 gives a
            // 30-minute span; a shipping item never reports below zero.
            return TimeSpan.FromMinutes(shippingTime);
        }
    }
}
