/*
 * Purchase-recipe dialog view. SetRecipeIcon places the recipe icon, then decides whether every
 * splice ingredient recipe is already purchased in the local greenhouse. It plays a matching intro
 * sound and shows either the wallet and purchase button or an overlay listing the missing
 * ingredients as tooltip icons. Purchase and Close turn button presses into PurchaseConfirmedEvent
 * and PurchaseCancelledEvent for the controller. ClearDialog returns the spawned icons and removes
 * the recipe icon, and the ownership flag set in the intro step also picks the exit sound.
 */
using Alvotia;
using Alvotia.Audio;
using Alvotia.Inventory;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Beldabex
{
    public class PurchaseRecipeDlgView : BaseDialog
    {
        // Types and Enums
        public delegate void DialogEvent();

        [SerializeField]
        private DragAndDropCtrl m_dragAndDropCtrl;
        [SerializeField]
        private TextMeshProUGUI m_title;
        [SerializeField]
        private TextMeshProUGUI m_description;
        /// <summary>
        /// Current recipe icon; SetRecipeIcon sets it, and it is destroyed when a different recipe
        /// id arrives or in ClearDialog.
        /// </summary>
        private GameObject m_recipeIcon;
        [SerializeField]
        private Transform m_recipeIconRoot;
        [SerializeField]
        private TextMeshProUGUI m_recipeName;
        [SerializeField]
        private TextMeshProUGUI m_currencyOwned;
        [SerializeField]
        private GameObject m_currencyOwnedIcon;
        [SerializeField]
        private TextMeshProUGUI m_buttonText;
        [SerializeField]
        private GameObject m_buttonIcon;
        [SerializeField]
        private GameObject m_cellPrefab;
        [SerializeField]
        private Transform m_buttonRoot;
        
        [SerializeField]
        [Header("Sfx Players")]
        private SfxPlayer m_happyIntro;
        [SerializeField]
        private SfxPlayer m_sadIntro;
        [SerializeField]
        private SfxPlayer m_happyExit;
        [SerializeField]
        private SfxPlayer m_sadExit;

        // Serialized variables
        [Header("State References")]
        public Animator m_flowerAnimator;
        [SerializeField]
        private GameObject m_flowerBG;
        [SerializeField]
        private GameObject m_PurchaseBtn;
        [SerializeField]
        private GameObject m_walletRoot;
        [SerializeField]
        private GameObject[] m_headerFlowers;
        [SerializeField]
        private GameObject m_missingOverlay;
        [SerializeField]
        private GameObject m_missingFlowersRoot;
        [SerializeField]
        private GameObject m_missingFlowersContainer;
        [SerializeField]
        private GameObject m_missingFlowersParentPrefab;

        // Public Variables
        public DialogEvent PurchaseConfirmedEvent;
        public DialogEvent PurchaseCancelledEvent;

        // Properties
        public Transform ButtonRoot{ get { return m_buttonRoot;} }

        // Protected or Private Variables
        private bool m_owned = true;
        private string m_recipeID = string.Empty;
        /// <summary>
        /// Missing-ingredient parents and their icons spawned in SetDialogViewState, kept so
        /// ClearDialog can recycle them.
        /// </summary>
        private List<GameObject> m_iconRoots = new List<GameObject>();
        private List<GameObject> m_flowerIcons = new List<GameObject>();

        public void Purchase()
        {
            // Listeners run before the base Confirm, so the controller handles the purchase first.
            if (PurchaseConfirmedEvent != null) { PurchaseConfirmedEvent(); }
            Confirm();
        }

        public override void Close(bool forceClose = false)
        {
            // The base close is always given false for forceClose. The close is then reported as a
            // cancel, which the controller passes on as its cancel event.
            base.Close(false);
            if (PurchaseCancelledEvent != null) { PurchaseCancelledEvent(); }
        }

        public void SetRecipeIcon(Transform icon, string id)
        {
            // If there was a previous icon remove
            if (m_recipeIcon != null && m_recipeID != id)
            {
                Destroy(m_recipeIcon);
            }
            m_recipeID = id;
            m_recipeIcon = icon.gameObject;
            icon.SetParent(m_recipeIconRoot);
            icon.localPosition = Vector3.zero;
            // The icon takes the root's own local scale, not unit scale.
            icon.localScale = m_recipeIconRoot.localScale;

            // OnIntroEvent must run first, because SetDialogViewState reads the m_owned it sets.
            OnIntroEvent();
            SetDialogViewState();
        }

        public void SetRecipeName(string name)
        {
            m_recipeName.text = name;
        }
        
        public void SetCurrencyOwned(string amount)
        {
            m_currencyOwned.text = amount;
        }

        public void SetButtonText(string text)
        {
            m_buttonText.text = text;
        }

        public void ClearDialog()
        {
            foreach( GameObject go in m_flowerIcons ) 
            {
                if( go != null ) 
                {
                    // Icons are detached from their parents before those parents are recycled in
                    // the next loop.
                    go.transform.SetParent( null );
                    go.Recycle();
                } 
            } 

            foreach( GameObject go in m_iconRoots )
            {
                if( go != null )
                {
                    go.Recycle();
                }
            }
            
            // Resetting the id means the next SetRecipeIcon treats any recipe as a new one.
            m_recipeID = string.Empty;
            if (m_recipeIcon != null)
            {
                Destroy(m_recipeIcon);
            }
            m_flowerIcons.Clear();
            m_iconRoots.Clear();
        }

        private void OnIntroEvent()
        {
            m_owned = true;
            FlowerEntry flwrEntry = null;
            // Find Flower Entry
            if ( BeldabexResources.FlowerCatalogue.ContainsKey(m_recipeID) )
            {
                flwrEntry = BeldabexResources.FlowerCatalogue[m_recipeID];
                if ( flwrEntry.SpliceData.Count > 0 )
                {
                    Player player = PlayerManager.Instance.LocalPlayer;
                    foreach( SpliceData data in flwrEntry.SpliceData )
                    {
                        // An ingredient counts only if it is in the greenhouse and its data is
                        // marked purchased; the first one that fails ends the check.
                        if ( player.Greenhouse.Contains( data.m_flowerID ) &&
                            player.Greenhouse[data.m_flowerID].Data.IsPurchased )
                        {
                            //owned
                        }
                        else
                        {
                            // They don't own the recipe
                            m_owned = false;
                            break;
                        }
                    }
                }
            }

            if ( m_owned )
            {
                if ( m_happyIntro != null )
                {
                    m_happyIntro.PlaySfx();
                }
            }
            else if ( m_sadIntro != null )
            {
                m_sadIntro.PlaySfx();
            }
        }

        public void OnExitEvent()
        {
            if ( m_owned )
            {
                // m_owned holds the value from the last OnIntroEvent.
                m_happyExit.PlaySfx();
            }
            else
            {
                m_sadExit.PlaySfx();
            }
        }

        protected void SetDialogViewState()
        {
            // Reads the entry for the recipe id stored by SetRecipeIcon.
            FlowerEntry entry = BeldabexResources.FlowerCatalogue[m_recipeID];
            if( m_flowerAnimator != null )
            {
                // The StateChange trigger fires on every call, whether the recipe is owned or not.
                m_flowerAnimator.SetTrigger("StateChange");
            }

            if( m_flowerBG != null )
            {
                // Owned recipes show the background, purchase button, wallet and header flowers;
                // unowned ones show the missing overlay and flower list instead.
                m_flowerBG.SetActive(m_owned);
            }

            if( m_PurchaseBtn != null )
            {
                m_PurchaseBtn.SetActive(m_owned);
            }
        
            if( m_walletRoot != null )
            {
                m_walletRoot.SetActive(m_owned);
            }

            if ( m_headerFlowers != null && m_headerFlowers.Length > 0 )
            {
                foreach( GameObject go in m_headerFlowers )
                {
                    go.SetActive( m_owned );
                }
            }

            if ( m_missingOverlay != null )
            {
                m_missingOverlay.SetActive(!m_owned);
            }

            if( m_missingFlowersRoot != null )
            {
                m_missingFlowersRoot.SetActive(!m_owned);
            }

            if ( m_owned == false )
            {
                if( m_missingFlowersContainer == null || 
                    m_missingFlowersParentPrefab == null )
                {
                    // Without a container or a parent prefab the missing list is not built, but
                    // the overlay toggles above have already been applied.
                    return;
                }
                Player player = PlayerManager.Instance.LocalPlayer;
                for( int i = 0; i < entry.SpliceData.Count; ++i )
                {
                    FlowerEntry refFlwrEntry = BeldabexResources.FlowerCatalogue[entry.SpliceData[i].m_flowerID];

                    // Ingredients already purchased are skipped, so only missing recipes get an
                    // icon.
                    if ( player.Greenhouse.Contains( refFlwrEntry.ID ) &&
                         player.Greenhouse[refFlwrEntry.ID].Data.IsPurchased )
                    {
                        continue;
                    }

                    // Show Total Amounts for Requirements
                    ToolTipData toolTip = new ToolTipData();
                    toolTip.m_title = refFlwrEntry.Name;
                    toolTip.m_description = refFlwrEntry.Description;
                    toolTip.m_time = DateTimeHelper.GetTimeDisplayString(refFlwrEntry.GrowthTime, true, null);
                    
                    // Each missing ingredient gets a spawned parent that holds its icon, and both
                    // are recorded for ClearDialog.
                    Transform root = m_missingFlowersParentPrefab.Spawn().transform;
                    m_iconRoots.Add(root.gameObject);
                    // The splice index i, not a count of shown icons, is passed as the selectable
                    // index, so skipped ingredients leave gaps.
                    GameObject go = BeldabexUIFactory.Instance
                                                 .CreateUI(refFlwrEntry.ID, Singleton<BeldabexResources>.Instance.FlowerPathCatalog)
                                                 .AddInventorySelectable(i, m_dragAndDropCtrl).GetUI();
                    var selectable = go.GetComponent<InventorySelectable>();
                    selectable.OnToolTipAction(toolTip, false);
                    
                    Transform image = go.transform;
                    image.SetParent(root);
                    image.localPosition = Vector3.zero;
                    image.localScale = Vector3.one;
                    root.SetParent( m_missingFlowersContainer.transform );
                    root.localScale = Vector3.one;
                    // The selectable's Icon is tracked, rather than go itself, for ClearDialog to
                    // detach and recycle.
                    m_flowerIcons.Add(selectable.Icon);
                }
            }
        }
    }
}
