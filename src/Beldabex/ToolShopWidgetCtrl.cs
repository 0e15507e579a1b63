/*
 * Controls a tool shop widget that offers one tool, chosen by ToolID, in a single cell placed next
 * to a selected map object. Setting ToolID runs Sort, which finds the matching catalog entry.
 * Selecting an entity stores it as the target, makes sure there is one cell and builds that cell
 * through GeneratePage. LateUpdate keeps the view on the target every frame. Dragging the cell
 * past its threshold spawns a drag-and-destroy object that carries the tool and hides the widget.
 */
using System.Collections.Generic;
using Alvotia;
using Alvotia.ResourceManagement;
using MAR;
using UnityEngine;

namespace Beldabex
{
    public class ToolShopWidgetCtrl : CultivationWidgetCtrl, IGlobalWidget
    {
        [SerializeField]
        protected DragAndDestroyCtrl m_dragAndDestroy;

        [SerializeField]
        protected ToolPathCatalog m_toolPathCat;

        protected Player m_player;

        protected ToolEntry m_entry;

        protected Transform m_target;

        public string ToolID
        {
            private get
            {
                return m_toolID;
            }
            set
            {
                m_toolID = value;
                // Sort runs on every assignment, so m_entry matches ToolID before the next
                // GeneratePage.
                Sort();
            }
        }
        private string m_toolID;

        public Rect Bounds { get { return m_rectTransform.rect; } }


        protected override void Start()
        {
            base.Start();
            // Registers this widget with a PlanterCtrl or MapObstacleCtrl on the same GameObject,
            // if one is present.
            MapEditableCtrl mec = GetComponent<PlanterCtrl>();
            if (mec != null)
                mec.ToolShopWidget = this;
            MapObstacleCtrl moc = GetComponent<MapObstacleCtrl>();
            if (moc != null)
                moc.ToolShopWidget = this;

            // GeneratePage reads the player cached here to get the owned count.
            this.m_player = PlayerManager.Instance.LocalPlayer;
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            if (m_view != null && m_target != null)
            {
                RectTransform widget = m_view.transform as RectTransform;
                GlobalWidgetPositionSystem.Instance.Widget2TargetPlacement(ref widget, m_target.position);
            }
        }

        protected override void OnDestroy()
        {
            m_target = null;
            base.OnDestroy();
        }

        public void SetTarget(Transform target)
        {
            m_target = target;
        }

        protected virtual void GeneratePage()
        {
            // Each call builds a fresh selectable UI and subscribes its threshold, drop and
            // pick-up events to this controller's handlers.
            GameObject baseUI = BeldabexUIFactory.Instance.CreateUI(m_entry.ID, m_toolPathCat).AddFanWidgetSelectable(0).GetUI();
            FanWidgetSelectable fws = baseUI.GetComponent<FanWidgetSelectable>();
            fws.ThresholdPassedEvent += OnCellExited;
            fws.SelectableDroppedEvent += OnItemDropped;
            fws.SelectablePickedUpEvent += OnItemPickedUp;
            ToolTipData tt = new ToolTipData();
            SetToolTipData(ref tt, m_entry);
            m_view.SetItemID(0, m_entry.ID);
            m_view.SetItemViewIcon(0, baseUI.transform as RectTransform);
            int countOwned = 0;
            m_player.Greenhouse.TryGetCount(m_entry.ID, out countOwned);
            string countField = countOwned.ToString();
            m_view.SetCellActiveAt(0, true);
            // The check uses ToolID rather than m_entry, so the count is blank only when ToolID
            // equals the string of the TILL tag.
            bool isHoe = ToolID == ToolEntry.TagToString(ToolSpawnType.TILL);
            if (isHoe)// The tiller's "count owned" is not displayed
                countField = string.Empty;
            m_view.SetAmount(0, countField);

        }

        protected override void Show()
        {
            base.Show();
            RectTransform widget = m_view.transform as RectTransform;
            // Show reads m_target.position directly, so a target must be set first, as
            // OnEntitySelected does.
            GlobalWidgetPositionSystem.Instance.Widget2TargetPlacement(ref widget, m_target.position);
        }



        public override void OnEntitySelected(Transform mapEditable)
        {
            // The target is stored before the base handler runs, so positioning code that reads
            // m_target sees the new object.
            SetTarget(mapEditable);
            base.OnEntitySelected(mapEditable);
            Sort();
            // Makes sure there is at least one cell, because GeneratePage always writes to cell 0.
            if (m_view != null && m_view.MaxCellCount == 0)
                m_view.SetMaxCellCount(1);
            GeneratePage();
        }

        public override void OnEntityDeselected(Transform mapEditable)
        {
            base.OnEntityDeselected(mapEditable);
        }

        protected override void Sort()
        {
            // Copies the catalog values and takes the first entry whose ID equals m_toolID; if
            // none matches, m_entry keeps its previous value.
            ToolEntry[] toolArray = new ToolEntry[BeldabexResources.ToolCatalog.Count];
            BeldabexResources.ToolCatalog.Values.CopyTo(toolArray, 0);
            for (int i = 0; i < toolArray.Length; i++)
            {
                ToolEntry item = toolArray[i];
                if (item.ID == m_toolID)
                {
                    m_entry = item;
                    break;
                }
            }
        }

        public override void OnCellExited(FanWidgetSelectable selectable)
        {
            if (selectable != null)
            {
                // A dragged copy is spawned only for a non-null selectable, but the widget is
                // hidden either way.
                DragAndDestroyCtrl dad = GameObject.Instantiate(m_dragAndDestroy).GetComponent<DragAndDestroyCtrl>();
                dad.m_id = m_entry.ID;
                ToolTip tt = ToolTipManager.Instance.ActiveTip;
                if (tt != null)
                    dad.SetToolTip(tt.gameObject, 0.25f);
                GameObject tool = ToolFactory.Instance.CreateTool(m_entry.ID).ParentedTo(dad.m_canvas.transform).GetConstructedEntity();
                tool.transform.localPosition = Vector3.zero;
                // Scale follows camera zoom: orthographic size 6 and selectable scale 1.5 give 6 /
                // 3 * 1.5 = 3.
                tool.transform.localScale = Vector3.one * (Camera.main.orthographicSize / 3) * selectable.transform.localScale.x;
                dad.OnItemDestroyed += OnDraggableDestroyed;
            }
            Hide();
            base.OnCellExited(selectable);
        }

        public override void OnItemDropped(FanWidgetSelectable selectable)
        {
            base.OnItemDropped(selectable);
        }

        public override void OnItemPickedUp(FanWidgetSelectable selectable)
        {
            base.OnItemPickedUp(selectable);
        }

        protected virtual void OnDraggableDestroyed(bool state)
        {
            Hide();
        }

        protected virtual void SetToolTipData(ref ToolTipData data, ToolEntry entry)
        {
            data.m_title = entry.Name;
            data.m_description = entry.Description;
        }

        protected void CalculateWidgetPosition(ref RectTransform widget, Vector3 target)
        {
            Vector3 camPos = Camera.main.transform.position;
            target = Camera.main.WorldToScreenPoint(target);
            Vector3 offset = Vector3.zero;
            // In screen coordinates, an x below 0 becomes the offset itself, and an x past half
            // the screen width gives the excess; Screen.width / 2 uses integer division.
            float posCalc = target.x;
            if (posCalc < 0)
                offset.x = posCalc;
            else
            {
                posCalc = target.x - Screen.width / 2;
                if (posCalc > 0)
                    offset.x = posCalc;
            }
            posCalc = target.y;
            if (posCalc < 0)
                offset.y = posCalc;
            else
            {
                posCalc = target.y - Screen.height / 2;
                if (posCalc > 0)
                    offset.y = posCalc;
            }
            // The y offset is negated before use; with height 1080 and target y 700, the excess of
            // 160 becomes -160, which puts the widget at y 540 before the pivot term.
            offset.y *= -1;
            // The pivot term moves the widget left by the part of its width right of the pivot and
            // up by the part of its height below the pivot, scaled by
            // ResolutionIdentifier.ScaleFactor.
            widget.position = new Vector3(target.x + offset.x, target.y + offset.y, 0) + new Vector3(-widget.rect.width * (1 - widget.pivot.x), widget.rect.height * (widget.pivot.y)) * ResolutionIdentifier.ScaleFactor;
        }
    }
}
