using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Alvotia
{
    /// <summary>
    /// The Dialog manager should be the only object instantiating Dialog prefabs.
    /// </summary>
    public class DialogManager : Singleton<DialogManager>
    {
        /// <summary>
        /// These IDs must match the m_layerID set on DialogLayer components in the scene.
        /// PushToCanvas and the animation checks index OBJECT_LAYER directly and throw if it was
        /// never registered.
        /// </summary>
        public const string OBJECT_LAYER = "object_layer";
        public const string STORE_FRONT_LAYER = "storefront_layer";
        public const string DEFAULT_LAYER = "default_layer";

        public delegate void DialogAction(IDialog dialog);
        public delegate void CurrentDialogs(int numberOfDialogs, int totalObjects, int activeObjects, int inactiveObjects);

        /// <summary>
        /// Occurs when a dialog is shown.
        /// </summary>
        public event DialogAction DialogShownEvent;
        /// <summary>
        /// Occurs when a dialog is closed.
        /// </summary>
        public event DialogAction DialogClosedEvent;
        /// <summary>
        /// Occurs when all dialogs have been cleared.
        /// </summary>
        public event CurrentDialogs DialogsClearedEvent;

        [SerializeField]
        private GameObject m_overlay = null;

        private IDialog m_currentActiveDialog = null;
        private bool m_animateDialog = false;

        /// <summary>
        /// Allows the dialog manager to output debug
        /// </summary>
        public bool m_allowDebug = true;

        [SerializeField]
        private List<string> m_dialogPriorityList = new List<string>();

        /// <summary>
        /// Unregistering sets an entry to null rather than removing it, so lookups must null-check
        /// the value and not rely on ContainsKey alone.
        /// </summary>
        private Dictionary<string, DialogLayer> m_layers = new Dictionary<string, DialogLayer>();
        /// <summary>
        /// Maps each open dialog to the layer ID it was pushed to. Dictionary key order drives
        /// which dialog ShowNextDialog picks.
        /// </summary>
        private Dictionary<IDialog, string> m_dialogs = new Dictionary<IDialog, string>();

        /// <summary>
        /// Position in m_dialogPriorityList while ShowNextDialog searches for a layer with
        /// remaining dialogs. -1 means no search is in progress.
        /// </summary>
        private int priorityIndex = -1;

        /// <summary>
        /// Indicating whether to animate a dialog
        /// </summary>
        public bool AnimateDialog
        {
            get { return m_animateDialog; }
        }

        /// <summary>
        /// Currently active dialog
        /// </summary>
        public IDialog ActiveDialog
        {
            get { return m_currentActiveDialog; }
        }

        /// <summary>
        /// Current amount of Dialogs active on the stack
        /// </summary>
        public int DialogCount
        {
            get
            {
                return m_dialogs != null ? m_dialogs.Count : 0;
            }
        }

        /// <summary>
        /// Registers a dialog layer to store related dialogs into.
        /// </summary>
        /// <param name="layer">Layer.</param>
        public bool RegisterDialogLayer(DialogLayer layer)
        {
            bool result = false;

            // no layer with that layerID, add it
            if (!m_layers.ContainsKey(layer.LayerID))
            {
                m_layers[layer.LayerID] = layer;
                result = true;
            }
            else
            {
                // there is a layer with that ID registered, see its the same one or different.
                DialogLayer stored = m_layers[layer.LayerID];

                // A different instance with the same ID replaces the old one, so the most recently
                // started layer wins.
                if (!object.ReferenceEquals(stored, layer))
                {
                    // nope different, overwrite it!
                    m_layers[layer.LayerID] = layer;
                    result = true;
                }
                else if (m_allowDebug)
                {
                    // it's there!
                    Debug.LogWarningFormat("DialogManager.RegisterDialogLayer: A layer with LayerID \"{0}\" is already registered", layer.LayerID);
                }
            }

            return result;
        }

        /// <summary>
        /// removes a dialog layer.
        /// </summary>
        /// <param name="layer">Layer.</param>
        public bool UnregisterDialogLayer(DialogLayer layer)
        {
            bool result = false;

            // see if we have that layer id registered
            if (m_layers.ContainsKey(layer.LayerID))
            {
                DialogLayer stored = m_layers[layer.LayerID];

                // if it's the same layer, set it to null (remove it)
                if (object.ReferenceEquals(stored, layer))
                {
                    // The key is kept with a null value, so PushDialog's TryGetValue plus null
                    // check treats the layer as missing.
                    m_layers[layer.LayerID] = null;
                    result = true;
                }
                else if (m_allowDebug)
                {
                    Debug.LogWarningFormat("DialogManager.RegisterDialogLayer: The layer with LayerID \"{0}\" has already been unregistered", layer.LayerID);
                }
            }
            else if (m_allowDebug)
            {
                Debug.LogWarningFormat("DialogManager.RegisterDialogLayer: No layer with LayerID \"{0}\" is registered", layer.LayerID);
            }

            return result;
        }

        /// <summary>
        /// Creates a new GameObject from the prefab and adds it the OBJECT_LAYER layer.
        /// </summary>
        /// <returns>The to canvas.</returns>
        /// <param name="obj">Object.</param>
        public GameObject PushToCanvas(GameObject obj)
        {
            GameObject newObj = GameObject.Instantiate(obj) as GameObject;
            Transform newObjTransform = newObj.transform;

            if (newObjTransform != null)
            {
                // Throws KeyNotFoundException if no layer with OBJECT_LAYER is registered, or
                // NullReferenceException if it was unregistered.
                newObjTransform.SetParent(m_layers[OBJECT_LAYER].transform);
                newObjTransform.localScale = Vector3.one;
                newObjTransform.localPosition = Vector3.zero;
            }

            return newObjTransform.gameObject;
        }

        public IDialog PushDialog(GameObject dialogPrefab)
        {
            // The prefab's instance ID serves as the dialog ID, so repeated pushes of the same
            // prefab share one ID.
            return PushDialog(dialogPrefab, dialogPrefab.GetInstanceID().ToString());
        }

        /// <summary>
        /// Creates a new Dialog from the prefab GameObject and adds it the stack.
        /// </summary>
        /// <returns>Reference to the new Dialog, null if the prefab is not a valid Dialog.</returns>
        /// <param name="dialogPrefab">Dialog prefab object.</param>
        public IDialog PushDialog(GameObject dialogPrefab, string id, bool mandatory = false, string layerID = DEFAULT_LAYER)
        {
            IDialog dlg = null;
            DialogLayer layer;
            // A missing or unregistered layer leaves layer null, so nothing is created and null is
            // returned.
            m_layers.TryGetValue(layerID, out layer);
            if (layer != null)
            {
                dlg = CreateDialog(dialogPrefab, layer, id);

                if (dlg != null)
                {
                    dlg.IsMandatory = mandatory;
                    dlg.ID = id;

                    // only add it if it's not already there
                    if (!m_dialogs.ContainsKey(dlg))
                    {
                        dlg.LayerID = layerID;

                        // Animation is only enabled for the first dialog, and only when the object
                        // layer's active area is empty. Otherwise the new dialog appears without
                        // animating.
                        if (m_dialogs.Count == 0)
                        {
                            // animate if there are no other over dialogs open
                            m_animateDialog = true;

                            DialogObjectLayer objectLayer = m_layers[OBJECT_LAYER].GetComponent<DialogObjectLayer>();
                            if (objectLayer != null)
                            {
                                if (objectLayer.ActiveLayer.childCount > 0)
                                {
                                    m_animateDialog = false;
                                }
                            }
                            else
                            {
                                m_animateDialog = false;
                            }
                        }
                        else
                        {
                            m_animateDialog = false;
                        }
                            
                        m_dialogs.Add(dlg, layerID);
                        ShowDialog(dlg);

                        // stack has changed
                        if (DialogShownEvent != null)
                        {
                            DialogShownEvent(dlg as IDialog);
                        }
                    }
                    else
                    {
                        // A dialog already on the stack is only brought back to the front, and no
                        // shown event fires.
                        ShowDialog(dlg);
                    }
                }
            }
            else if (m_allowDebug)
            {
                Debug.LogWarningFormat("DialogManager.PushDialog: Could not find layer {0} to push dialog {1} to. Please ensure the dialog layer you are looking for exists in the current scene.", layerID, dialogPrefab.ToString());
            }

            return dlg;
        }

        /// <summary>
        /// Shows the next Dialog from the stack, starting from the bottom.
        /// </summary>
        private void ShowNextDialog(IDialog currentDialog, string layerID = DEFAULT_LAYER)
        {
            if (currentDialog != null)
            {
                // currentDialog has already been removed by the caller, so a count of zero means
                // the stack just became empty.
                if (m_dialogs.Count == 0)
                {
                    m_animateDialog = true;

                    DialogObjectLayer objectLayer = m_layers[OBJECT_LAYER].GetComponent<DialogObjectLayer>();
                    if (objectLayer != null)
                    {
                        if (objectLayer.ActiveLayer.childCount > 0)
                        {
                            m_animateDialog = false;
                        }
                    }
                    else
                    {
                        m_animateDialog = false;
                    }
                }
                else
                {
                    m_animateDialog = false;
                }
            }
            
            IDialog dlg = null;
            RectTransform dlgTransform = null;

            // find the next dialog to show
            foreach (IDialog currentDlg in m_dialogs.Keys)
            {
                dlgTransform = currentDlg.GameObject.transform as RectTransform;
                if (dlgTransform != null && !object.ReferenceEquals(currentDlg, m_currentActiveDialog) && m_dialogs[currentDlg] == layerID)
                {
                    dlg = currentDlg;
                }
            }

            /// if we found the next one, show it/raise it over the others
            if (dlg != null)
            {
                priorityIndex = -1;
                dlgTransform.SetAsLastSibling();
                ShowDialog(dlg);
            }
            else
            {
                // Nothing is left on this layer, so move on to the next layer in
                // m_dialogPriorityList. Once the list runs out, the index is reset and the cleared
                // event fires. Example: with a list of two layers, the index goes -1, 0, 1 and
                // then back to -1.
                priorityIndex++;
                if (priorityIndex >= m_dialogPriorityList.Count)
                {
                    priorityIndex = -1;
                    FireDialogsClearedEvent();
                }
                else
                {
                    ShowNextDialog(null, m_dialogPriorityList[priorityIndex]);
                }
            }
        }

        public IDialog ShowDialog(string id)
        {
            IDialog obj = null;

            foreach (IDialog dialog in m_dialogs.Keys)
            {
                // If several dialogs share the ID, the last match is shown. With no match, obj
                // stays null.
                if (dialog.ID.Equals(id))
                {
                    obj = dialog;
                }
            }

            if (obj != null)
            {
                ShowDialog(obj);
            }

            return obj;
        }

        /// <summary>
        /// Shows the Dialog.
        /// </summary>
        /// <param name="dialog">Dialog to show.</param>
        public void ShowDialog(IDialog dialog)
        {
            m_currentActiveDialog = dialog;

            // dialog is dereferenced without a null check, so callers must pass a live dialog.
            if (dialog.GameObject != null)
            {
                // Only one dialog is visible at a time. All others on the stack are hidden first.
                foreach (IDialog dlg in m_dialogs.Keys)
                {
                    if (!object.ReferenceEquals(dialog, dlg))
                    {
                        dlg.Hide();
                    }
                }

                /// show it with a callback
                dialog.Show(delegate(DialogResult result)
                {
                    switch (result)
                    {
                        case DialogResult.Confirm:
                        case DialogResult.Cancel:
                            {
                                // get the layer that the dialog was trying to be added to
                                string layer = DEFAULT_LAYER;
                                // The dialog may already have been removed, for example by a
                                // clear. In that case DEFAULT_LAYER is used as the layer to
                                // continue from.
                                if (m_dialogs.ContainsKey(dialog))
                                {
                                    layer = m_dialogs[dialog];
                                    m_dialogs.Remove(dialog);
                                }

                                // The next dialog is only shown when the closing dialog was the
                                // active one. Otherwise the overlay and cleared state are just
                                // refreshed.
                                if (m_currentActiveDialog == null || dialog.ID == m_currentActiveDialog.ID)
                                {
                                    ShowNextDialog(dialog, layer);
                                }
                                else if (m_dialogs != null && m_dialogs.Count <= 0)
                                {
                                    FireDialogsClearedEvent();
                                }

                                /// stack has changed
                                if (DialogClosedEvent != null)
                                {
                                    DialogClosedEvent(dialog as IDialog);
                                }
                            }
                            break;
                        case DialogResult.Retain:
                            {
                                /// do nothing, dialog calllback took care of it.
                            }
                            break;
                        case DialogResult.Finished:
                            {
                                ClearDialogsWithAnimation();
                            }
                            break;
                    }
                });

                // set the overlay on if there is a dialog up
                if (m_dialogs.Count > 0 && m_overlay != null)
                {
                    if (!m_overlay.activeSelf)
                    {
                        m_overlay.SetActive(true);
                    }
                }
            }
        }

        public void CloseActiveDialog()
        {
            if (m_currentActiveDialog != null && m_dialogs.ContainsKey(m_currentActiveDialog))
            {
                // Mandatory dialogs and dialogs still animating ignore this request.
                if (m_currentActiveDialog.IsMandatory) { return; }
                if (m_currentActiveDialog is BaseDialog && (m_currentActiveDialog as BaseDialog).IsAnimating) { return; }

                m_currentActiveDialog.Close();
            }
        }

        /// <summary>
        /// Removes each Dialog from the stack and clears the stack.
        /// </summary>
        public void ClearDialogs()
        {
            // The cleared event fires from the coroutine once m_dialogs is empty.
            StartCoroutine(ClearDialogs_cr());
            if (m_overlay != null)
            {
                m_overlay.SetActive(false);
            }
        }

        public void ClearDialogsWithAnimation()
        {
            foreach (IDialog dlg in m_dialogs.Keys)
            {
                // The active dialog is closed instead of destroyed so that it can play its closing
                // animation.
                if (dlg != m_currentActiveDialog)
                {
                    // stack is about to change
                    if (DialogClosedEvent != null)
                    {
                        DialogClosedEvent(dlg);
                    }

                    Destroy(dlg.GameObject);
                }
            }

            m_dialogs.Clear();
            m_animateDialog = true;
            // Throws if there is no active dialog.
            m_currentActiveDialog.Close();
            m_currentActiveDialog = null;

            FireDialogsClearedEvent();
        }

        private IEnumerator ClearDialogs_cr()
        {
            // Destroys one dialog per frame, iterating over a copy of the keys taken at the start.
            foreach (IDialog dlg in new List<IDialog>(m_dialogs.Keys))
            {
                // A dialog closed meanwhile has left m_dialogs and is not destroyed again.
                if (dlg.GameObject != null && m_dialogs.ContainsKey(dlg))
                {
                    // stack is about to change
                    if (DialogClosedEvent != null)
                    {
                        DialogClosedEvent(dlg);
                    }

                    Destroy(dlg.GameObject);
                    yield return null;
                }
            }
            m_dialogs.Clear();
            m_currentActiveDialog = null;
            FireDialogsClearedEvent();
        }

        /// <summary>
        /// Creates the dialog in the layer.
        /// </summary>
        /// <returns>The dialog.</returns>
        /// <param name="dialogPrefab">The dialog prefab.</param>
        /// <param name="layer">Layer.</param>
        private IDialog CreateDialog(GameObject dialogPrefab, DialogLayer layer, string id)
        {
            if (dialogPrefab == null)
            {
                if (m_allowDebug)
                {
                    UnityEngine.Debug.LogWarning("The dialog prefab provided was null! No dialog was created.");
                }
                return null;
            }

            // Spawn is used here, while PushToCanvas uses Instantiate. BaseDialog.Prefab keeps the
            // source so the object can be destroyed later.
            GameObject obj = dialogPrefab.Spawn() as GameObject;
            /// add prefab to the object, so we can destroy it later
            BaseDialog baseDialog = obj.GetComponent<BaseDialog>();
            if (baseDialog != null)
            {
                baseDialog.Prefab = dialogPrefab;
            }
            DialogObjectLayer objLayer = layer.GetComponent<DialogObjectLayer>();
            if (objLayer != null)
            {
                obj.transform.SetParent(objLayer.ActiveLayer);
            }
            else
            {
                obj.transform.SetParent(layer.transform);
            }
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            // Returns null if the prefab has no IDialog component, and PushDialog then skips it.
            return obj.GetComponent<IDialog>();
        }

        public bool DialogOnStack(string id)
        {
            foreach (IDialog dlg in m_dialogs.Keys)
            {
                if (dlg.ID == id)
                {
                    return true;
                }
            }

            return false;
        }

        void Awake()
        {
            // Singleton.m_instance is assigned by hand here. A second manager keeps running but is
            // not the instance.
            if (Singleton<DialogManager>.m_instance == null)
            {
                Singleton<DialogManager>.m_instance = this;
            }
            else if (m_allowDebug)
            {
                Debug.LogWarning("DialogManager.Start: Unique instance of DialogManager already assigned");
            }
        }

        protected void FireDialogsClearedEvent(int totalObjects = 0)
        {
            // The overlay is shown while any dialog remains. The cleared event only fires once the
            // stack is empty.
            if (DialogCount > 0)
            {
                if (m_overlay != null)
                {
                    m_overlay.SetActive(true);
                }
            }
            else
            {
                if (m_overlay != null)
                {
                    m_overlay.SetActive(false);
                }

                if (DialogsClearedEvent != null)
                {
                    // get the number of objects, active and inactive
                    int total = totalObjects;
                    int activeCount = 0;
                    int inactiveCount = 0;

                    if (m_layers.ContainsKey(OBJECT_LAYER))
                    {
                        DialogObjectLayer objLayer = m_layers[OBJECT_LAYER].GetComponent<DialogObjectLayer>();

                        if (objLayer != null)
                        {
                            // get total amount of Dialog objects there are
                            total = objLayer.ObjectCount;

                            // get amount of objects in active/inactive layers
                            activeCount = objLayer.ActiveLayer.childCount;
                            inactiveCount = objLayer.InactiveLayer.childCount;

                            if (activeCount > 0)
                            {
                                // While objects remain in the active area, this method is
                                // registered again and runs once they move to the inactive area.
                                objLayer.ActiveObjectsClearedListener = FireDialogsClearedEvent;
                            }
                        }
                    }

                    DialogsClearedEvent(DialogCount, total, activeCount, inactiveCount);
                    // Only reset when someone listens to DialogsClearedEvent.
                    m_currentActiveDialog = null;
                }
            }
        }
    }
}
