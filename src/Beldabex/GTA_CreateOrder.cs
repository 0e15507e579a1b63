/*
 * Tutorial action that builds a scripted order through OrderFactory and adds it to the local
 * player's order board. Invoke creates the order, sets the title (random when none is given) and
 * an optional type. It adds each listed flower found in BeldabexResources.FlowerCatalogue,
 * computes rewards from the order configs, then applies the custom coin and xp values. The index
 * is the given one or the board's next index. The four constructors differ only in whether type
 * and index are set.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_CreateOrder : ITutorialAction
    {
        //Flower keys point to BeldabexResources.FlowerCatalogue
        private readonly int m_index;
        /// <summary>
        /// Null or empty skips the WithType call, leaving whatever type the factory produces.
        /// </summary>
        private readonly string m_type;
        private readonly string n_title;
        private readonly string[] m_flowers;
        private readonly int[] m_quantities;
        private readonly int m_coins;
        private readonly int m_xp;

        private GTA_CreateOrder() { }

        /// <summary>
        /// coins and xp default to -1, and Invoke passes them unchanged to the second WithRewards
        /// call.
        /// </summary>
        public GTA_CreateOrder(string title, string[] flowers, int[] quantities, int coins = -1, int xp = -1)
        {
            // -1 makes Invoke ask the order board for its next index instead of using a fixed one.
            m_index = -1;
            m_type = null;
            n_title = title;
            m_flowers = flowers;
            m_quantities = quantities;
            m_coins = coins;
            m_xp = xp;
        }

        public GTA_CreateOrder(string type, string title, string[] flowers, int[] quantities, int coins = -1, int xp = -1)
        {
            m_index = -1;
            m_type = type;
            n_title = title;
            m_flowers = flowers;
            m_quantities = quantities;
            m_coins = coins;
            m_xp = xp;
        }

        public GTA_CreateOrder(int index, string title, string[] flowers, int[] quantities, int coins = -1, int xp = -1)
        {
            m_index = index;
            m_type = null;
            n_title = title;
            m_flowers = flowers;
            m_quantities = quantities;
            m_coins = coins;
            m_xp = xp;
        }

        public GTA_CreateOrder(string type, int index, string title, string[] flowers, int[] quantities, int coins = -1, int xp = -1)
        {
            m_index = index;
            m_type = type;
            n_title = title;
            m_flowers = flowers;
            m_quantities = quantities;
            m_coins = coins;
            m_xp = xp;
        }

        public void Invoke()
        {
            OrderFactory factory = new OrderFactory();
            factory.CreateOrder(true);
            if (!string.IsNullOrEmpty(n_title))
            {
                factory.WithTitle(n_title);
            }
            else
            {
                factory.WithRandomTitle();
            }
            if (!string.IsNullOrEmpty(m_type))
            {
                factory.WithType(m_type);
            }

            // Add each flower variant to the order
            for (int i = 0; i < m_flowers.Length; ++i)
            {
                // Quantities pair with flowers by position, and missing ones repeat the last
                // quantity, or 1 if there are none; e.g. flowers {a, b, c} with quantities {2, 4}
                // give 2, 4, 4.
                int q = i < m_quantities.Length ? m_quantities[i] : (m_quantities.Length > 0 ? m_quantities[m_quantities.Length - 1] : 1);
                FlowerEntry en = null;
                // Flower ids absent from the catalogue are skipped without any log, so the order
                // can end up with fewer flowers than listed.
                if (BeldabexResources.FlowerCatalogue.TryGetValue(m_flowers[i], out en))
                {
                    factory.WithFlowers(en, q);
                }
            }

            // Compute coins and morale experience based on increased difficulty modifier
            factory.WithRewards(BeldabexResources.OrderConfigs.m_coinRatio, BeldabexResources.OrderConfigs.m_rewardSwing,
                BeldabexResources.EconomyConverter, false);

            // Allow custom corrins and morale rewards
            factory.WithRewards(m_coins, m_xp);

            // NOTE: We do not auto-generate customers
            // These should be specified in the JSON by the author, e.g. using PeopleQuest

            // Retrieve result order
            OrderData data = factory.GetOrder();

            Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
            // Specify custom index if requested, else use the next one by default
            data.m_index = m_index >= 0 ? m_index : player.OrderBoard.GetNextIndex();

            // Add our new order, at head of the order board
            bool added = player.OrderBoard.AddOrder(data, true);
            if (!added)
            {
                // A rejected order is only logged; the action still returns normally and nothing
                // is retried.
                Debug.LogError("GTA_CreateOrder: Failed to create order: " + data);
            }
        }
    }
}
