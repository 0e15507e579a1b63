/*
 * Shows the local player's arrangement types as clones of a hidden template view. CreateList
 * splits the catalog into unlocked and locked entries. It adds views for unlocked ones ordered by
 * longest PrepTime, then, unless a toggle is off, for locked ones ordered by unlock level, each
 * with capacity, an upgrade label and an icon for its upgrade count. Taps on any clone are
 * forwarded through OnArrangementTypeSelected, and an upgrade from the linked upgrade controller
 * rebuilds the whole list.
 */
using SimpleJSON;
using WELRIVEX;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beldabex
{
    public class ArrangementTypeViewCtrl : MonoBehaviour
    {
        [SerializeField]
        private ArrangementTypeUpgradeCtrl m_arrangementTypeUpgradeCtrl;

        [SerializeField]
        private ArrangementTypeView m_arrangementTypeViewTemplate;

        [SerializeField]
        private ArrangementPathCatalog m_arrangementPathCatalog;

        /// <summary>
        /// Clones made by CreateArrangementTypeView; ClearList destroys exactly these, never the
        /// template.
        /// </summary>
        private List<ArrangementTypeView> m_arrangementTypeViews = new List<ArrangementTypeView>();

        private List<ArrangementTypeEntry> m_unlockedArrangementTypes = new List<ArrangementTypeEntry>();
        private List<ArrangementTypeEntry> m_lockedArrangementTypes = new List<ArrangementTypeEntry>();
        /// <summary>
        /// Unlock level per locked entry ID, read by the locked-entry sort and by SetLocked.
        /// </summary>
        private Dictionary<string, int> m_unlockLevels = new Dictionary<string, int>();

        [SerializeField]
        private string m_lockedArrangementTypesToggleId = "LockedArrangementTypes";


        public System.Action<ArrangementTypeView> OnArrangementTypeSelected;

        public System.Action OnClose;

        public void CreateList()
        {
            // Views and all three collections are cleared first so a rebuild, such as after an
            // upgrade, neither duplicates views nor re-adds an existing key to m_unlockLevels.
            ClearList();
            m_unlockedArrangementTypes.Clear();
            m_lockedArrangementTypes.Clear();
            m_unlockLevels.Clear();
            Player player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
            foreach (ArrangementTypeEntry arrangementType in BeldabexResources.ArrangementTypeCatalog.Values)
            {
                int unlockLevel = 0;
                // Owning the entry as a resource counts as unlocked; only otherwise is the
                // experience check asked, and only that check sets unlockLevel.
                bool unlocked = player.Resources.Contains(arrangementType.ID);
                if (!unlocked)
                    unlocked = player.Experience.IsUnlocked(arrangementType.ID, out unlockLevel);
                if (unlocked)
                    m_unlockedArrangementTypes.Add(arrangementType);
                else
                {
                    m_lockedArrangementTypes.Add(arrangementType);
                    m_unlockLevels.Add(arrangementType.ID, unlockLevel);
                }
            }

            // Descending PrepTime: an entry with 30 comes before one with 10.
            m_unlockedArrangementTypes.Sort((a, b) => b.PrepTime.CompareTo(a.PrepTime));
            for (int i = 0; i < m_unlockedArrangementTypes.Count; i++)
            {
                ArrangementTypeView view = CreateArrangementTypeView(m_unlockedArrangementTypes[i], player);
                view.SetUnlocked();
                int upgradeLevel = m_unlockedArrangementTypes[i].GetUpgradeCount(player);
                // Icon variants start at 1: an entry with no upgrades asks for variant 1, one with
                // two upgrades for variant 3.
                string iconPath = m_arrangementPathCatalog.GetPath(m_unlockedArrangementTypes[i].ID, (1 + upgradeLevel));
                view.AddCustomIcon(iconPath);
            }

            // With the toggle off, locked entries are still collected but get no views.
            if ((Alvotia.ToggleObject.IsToggledOff(m_lockedArrangementTypesToggleId)))
                return;

            // Ascending unlock level, so the type the player reaches soonest is listed first.
            m_lockedArrangementTypes.Sort((a, b) => m_unlockLevels[a.ID].CompareTo(m_unlockLevels[b.ID]));
            for (int i = 0; i < m_lockedArrangementTypes.Count; i++)
            {
                ArrangementTypeView view = CreateArrangementTypeView(m_lockedArrangementTypes[i], player);
                view.SetLocked(m_unlockLevels[m_lockedArrangementTypes[i].ID]);
                int upgradeLevel = m_lockedArrangementTypes[i].GetUpgradeCount(player);
                string iconPath = m_arrangementPathCatalog.GetPath(m_lockedArrangementTypes[i].ID, 1 + upgradeLevel);
                view.AddCustomIcon(iconPath);
            }
        }

        public void ClearList()
        {
            while (m_arrangementTypeViews.Count > 0)
            {
                int lastIndex = m_arrangementTypeViews.Count - 1;
                Destroy(m_arrangementTypeViews[lastIndex].gameObject as GameObject);
                m_arrangementTypeViews.RemoveAt(lastIndex);
            }
        }

        ArrangementTypeView CreateArrangementTypeView(ArrangementTypeEntry arrangementType, Player player)
        {
            // The clone shares the template's parent and keeps its world position; the template is
            // hidden in Awake, so the clone is activated below.
            ArrangementTypeView view = Instantiate(m_arrangementTypeViewTemplate, m_arrangementTypeViewTemplate.transform.parent, true) as ArrangementTypeView;

            int upgradeLevel = arrangementType.GetUpgradeCount(player);
            int capacity = arrangementType.GetCapacity(upgradeLevel);

            view.SetCapacityText(capacity.ToString());
            view.SetUpgradeText(BeldabexResources.FlowerShopConfig.GetUpgradeName(upgradeLevel));
            m_arrangementTypeViews.Add(view);
            view.arrangementTypeEntry = arrangementType;
            view.OnTapped += handleArrangementTypeTapped;
            view.gameObject.SetActive(true);

            return view;
        }

        void handleArrangementTypeTapped(ArrangementTypeView arrangementTypeView)
        {
            if (OnArrangementTypeSelected != null)
                OnArrangementTypeSelected(arrangementTypeView);
        }

        public void Close()
        {
            if (OnClose != null)
                OnClose();
        }

        /// <summary>
        /// Any upgrade can change capacity, labels and icons, so the whole list is rebuilt;
        /// capacityIncrease is not read.
        /// </summary>
        void handleUpgrade(ArrangementTypeUpgradeCtrl sender, int capacityIncrease)
        {
            CreateList();
        }

        void Awake()
        {
            if (m_arrangementTypeViewTemplate.gameObject.activeSelf)
                m_arrangementTypeViewTemplate.gameObject.SetActive(false);

            // Without an upgrade controller the list changes only through explicit CreateList
            // calls.
            if (m_arrangementTypeUpgradeCtrl != null)
                m_arrangementTypeUpgradeCtrl.OnUpgrade += handleUpgrade;
        }
    }
}
