/*
 * Creates and caches tooltip instances, keeping one per tooltip ID. A missing tooltip's prefab
 * path comes from a ToolTipPathCatalog; the prefab is then instantiated through ResourceManager,
 * scaled and parented under the canvas. Requests for a tooltip that is already showing are queued
 * on that tooltip, and ToolTip.Hide later hands the tooltip to the first queued request. Every
 * returned tooltip is inactive, and OnTooltipRequested is raised before the caller gets it.
 */
namespace Beldabex
{
    using Alvotia.ResourceManagement;
    using System.Collections.Generic;
    using System;
    using UnityEngine;

    /// <summary>
    /// Manages the Tool tip prefabs at runtime
    /// </summary>
    public class ToolTipManager : MonoBehaviour
    {
        public const string k_ToolTipText = "tooltip_text";
        public const string k_ToolTipResource = "tooltip_resource";
        public const string k_ToolTipRewards = "tooltip_rewards";

        [SerializeField] private RectTransform m_canvas;
        [SerializeField] private ToolTipPathCatalog m_toolTipPathCatalog;

        private Dictionary<string, ToolTip> m_tooltipRefLookup = new Dictionary<string, ToolTip>();
        private ToolTipText m_tooltipTextRef;
        private ToolTipResource m_toolTipResourceRef;

        private static ToolTipManager m_instance = null;
        public static ToolTipManager Instance
        {
            get { return m_instance; }
        }

        public RectTransform Canvas
        {
            get { return m_canvas; }
        }

        public ToolTip ActiveTip { get; private set; }
        public Action<ToolTip> OnTooltipRequested;
        
        /// <summary>
        /// Only the first manager to wake becomes Instance; a later manager leaves the existing one
        /// in place.
        /// </summary>
        private void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        public void RequestTooltip(string toolTipId, TooltipRequest request)
        {
            // A cached tooltip that is currently visible gets the request queued. The callback
            // then runs only when that tooltip is hidden.
            if (m_tooltipRefLookup.ContainsKey(toolTipId) && m_tooltipRefLookup[toolTipId].gameObject.activeSelf)
            {
                m_tooltipRefLookup[toolTipId].AddTooltipRequest(request);
            }
            else
            {
                // The callback runs at once here, with the result of CreateToolTip, which may be
                // null.
                request(this.CreateToolTip(toolTipId));
            }
        }
        
        /// <summary>
        /// Creates a tool tip for displaying resource/text info 
        /// and assigns it to the parent (source of creation)
        /// </summary>
        /// <param name="toolTipId"> 
        /// Type of tool tip to creat 
        /// ('k_ToolTipText' or 'k_ToolTipResource' or 'k_ToolTipRewards').
        /// </param>
        public ToolTip CreateToolTip(string toolTipId)
        {
            // A cache hit reuses the same instance, so its previous contents and parent remain
            // until the caller reconfigures it.
            if (m_tooltipRefLookup.ContainsKey(toolTipId))
            {
                this.ActiveTip = m_tooltipRefLookup[toolTipId];
            }
            else
            {
                string path = m_toolTipPathCatalog.GetPath(toolTipId, ToolTipPathCatalog.ToolTipResourceType.UI);
                if (string.IsNullOrEmpty(path))
                {
                    throw new Exception("Failed to find path for tooltip: " + toolTipId);
                }

                // A prefab without a ToolTip component gives a null ActiveTip. Such a result is
                // not cached, so the next call loads the prefab again.
                this.ActiveTip = ResourceManager.Inventory.CreateResourceAtPath(path).GetComponent<ToolTip>();
                if (this.ActiveTip != null)
                {
                    this.ActiveTip.transform.localScale = Vector3.one * ResolutionIdentifier.ScaleFactor;
                    // This parents the tooltip to the canvas of the Instance manager, not to this
                    // component's own m_canvas.
                    this.ActiveTip.transform.SetParent(ToolTipManager.Instance.Canvas.transform);
                    m_tooltipRefLookup.Add(toolTipId, this.ActiveTip);
                }
            }
            
            if (this.ActiveTip != null)
            {
                // The tooltip is deactivated before listeners see it, so the caller configures it
                // and then calls Show.
                this.ActiveTip.gameObject.SetActive(false);

                if (OnTooltipRequested != null)
                {
                    OnTooltipRequested.Invoke(this.ActiveTip);
                }
            }

            return this.ActiveTip;
        }

        public void RecyleToolTip()
        {
        }
    }
}
