/*
 * Drives one slot cell in an infinitely scrolling arrangement shop list. It shows the slot's
 * title, swaps the title label for an input field while renaming, and shows one of several button
 * sets depending on the slot's state. Button presses and completed renames are forwarded to the
 * assigned shopCtrl with this cell as the argument, so that controller decides what each press
 * means. Legacy uGUI widgets, TextMeshPro widgets or both may be assigned, and each step updates
 * whichever ones are present. Awake wires all listeners once, while ResetCell returns a recycled
 * cell to display mode with every button hidden and renaming disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alvotia;
using Alvotia.UserInterface;
using System;

namespace Beldabex
{
    /// <summary>
    /// Arrangement Shop slot item view.
    /// </summary>
    public class ArrangementLayoutShopItemView : InfiniteScrollCell
    {
        /// <summary>
        /// Title stored when a rename ends with empty text, so an edit that ends empty still leaves
        /// a visible name.
        /// </summary>
        private const string DefaultArrangementName = "Unnamed Arrangement";
        /// <summary>
        /// Punctuation accepted by ValidateInput besides letters, digits and single spaces; any
        /// character listed here passes regardless of its position.
        /// </summary>
        private const string ValidCharacters = "-'";

        /// <summary>
        /// Receives every button and rename event from this cell; while it is null, those events
        /// are dropped.
        /// </summary>
        private ArrangementLayoutSubshopCtrl m_shopCtrl = null;

        /// <summary>
        /// Last title passed to SetTitle, with null stored as empty; OnRenamePressed prefills the
        /// input fields from it and GetTitle returns it.
        /// </summary>
        private string m_title = string.Empty;

        [SerializeField] private UnityEngine.UI.Text m_titleText = null;
        /// <summary>
        /// Looked up in Awake, and only on the legacy title text; when present, SetTitle can trim
        /// the label with an ellipsis.
        /// </summary>
        private EllipsisClampedText m_titleClamp = null;
        [SerializeField] private TMP_Text m_titleTMP = null;
        [SerializeField] private InputField m_titleInputField = null;
        [SerializeField] private TMP_InputField m_titleInputFieldTMP = null;
        [SerializeField] private Button m_renameButton = null;
        [SerializeField] private GameObject m_renameIcon = null;

        [Header("Purchased Slot Buttons")]
        [SerializeField] private Button m_useButton = null;
        [SerializeField] private Button m_saveButton = null;

        [Header("Unpurchased Slot Buttons")]
        [SerializeField] private Button m_purchaseButton = null;
        [SerializeField] private UnityEngine.UI.Text m_purchaseCostText = null;
        [SerializeField] private TMP_Text m_purchaseCostTMP = null;
        /// <summary>
        /// Optional handler on the purchase button; when it is present and enabled, it replaces the
        /// button's own onClick as the purchase trigger.
        /// </summary>
        private DoubleTapButtonHandler m_purchaseDoubleTap = null;


        // Properties --------------------------------------------------------

        public ArrangementLayoutSubshopCtrl shopCtrl
        {
            get
            {
                return m_shopCtrl;
            }
            set
            {
                if (m_shopCtrl == value)
                {
                    return;
                }

                m_shopCtrl = value;
            }
        }

        // InfiniteScrollCell ------------------------------------------------

        public override Rect CellSize
        {
            get
            {
                // Reads the RectTransform's current rect on every access, so a resized cell
                // reports its new size without any caching.
                return this.GetComponent<RectTransform>().rect;
            }
        }

        
        // InfiniteScrollCell ------------------------------------------------

        public override void ResetCell()
        {
            // Returns a recycled cell to display mode with the labels shown and the input fields
            // hidden. Because HideAllViewObjects leaves no button visible, a Show*ViewObjects call
            // is needed afterwards for any button to appear.
            if (m_titleTMP != null)
            {
                m_titleTMP.gameObject.SetActive(true);
            }
            if (m_titleText != null)
            {
                m_titleText.gameObject.SetActive(true);
            }
            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.gameObject.SetActive(false);
            }
            if (m_titleInputField != null)
            {
                m_titleInputField.gameObject.SetActive(false);
            }
            HideAllViewObjects();
            SetTitleEditable(false);
        }


        // MonoBehaviour -----------------------------------------------------

        void Awake()
        {
            // The clamp component is optional and is only looked up when the legacy label exists.
            if(m_titleText != null)
            {
                m_titleClamp = m_titleText.GetComponent<EllipsisClampedText>();
            }

            // These buttons, along with the purchase and rename buttons, are dereferenced without
            // null checks, so they must be assigned on the prefab.
            m_useButton.onClick.AddListener(this.OnUsePressed);
            m_saveButton.onClick.AddListener(this.OnSavePressed);

            m_purchaseDoubleTap = m_purchaseButton.GetComponent<DoubleTapButtonHandler>();
            // Only one of the two purchase paths is subscribed, so a press reaches
            // OnPurchasePressed through either the double-tap handler or the button, never both. A
            // handler that exists but is disabled at Awake falls back to the plain button.
            if (m_purchaseDoubleTap != null && m_purchaseDoubleTap.enabled)
            {
                m_purchaseDoubleTap.OnClick += this.OnPurchasePressed;
            }
            else
            {
                m_purchaseButton.onClick.AddListener(this.OnPurchasePressed);
            }
            

            m_renameButton.onClick.AddListener(this.OnRenamePressed);
            // Both kinds of input field share the same end-edit handler and per-character filter,
            // so renaming behaves the same whichever one is present.
            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.onEndEdit.AddListener(this.OnTitleEditComplete);
                m_titleInputFieldTMP.onValidateInput += ValidateInput;
            }
            if (m_titleInputField != null)
            {
                m_titleInputField.onEndEdit.AddListener(this.OnTitleEditComplete);
                m_titleInputField.onValidateInput += ValidateInput;
            }
        }


        // Event Handlers

        public void OnUsePressed()
        {
            // Each press handler passes this cell to the controller, which can then read its title
            // or change its view state.
            if (shopCtrl != null)
            {
                shopCtrl.OnUsePressed(this);
            }
        }

        public void OnSavePressed()
        {
            if (shopCtrl != null)
            {
                shopCtrl.OnSavePressed(this);
            }
        }

        public void OnPurchasePressed()
        {
            if (shopCtrl != null)
            {
                shopCtrl.OnPurchasePressed(this);
            }
        }

        /// <summary>
        /// Enters edit mode by hiding the labels and showing each present input field, prefilled
        /// with the stored title and focused. If both fields are assigned, both are shown; the TMP
        /// field is selected first and then the legacy one.
        /// </summary>
        public void OnRenamePressed()
        {
            if (m_titleTMP != null)
            {
                m_titleTMP.gameObject.SetActive(false);
            }
            if (m_titleText != null)
            {
                m_titleText.gameObject.SetActive(false);
            }
            
            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.gameObject.SetActive(true);
                m_titleInputFieldTMP.text = m_title;
                m_titleInputFieldTMP.Select();
            }
            if (m_titleInputField != null)
            {
                m_titleInputField.gameObject.SetActive(true);
                m_titleInputField.text = m_title;
                m_titleInputField.Select();
            }
        }

        /// <summary>
        /// Validates the input.
        /// </summary>
        /// <returns>The input.</returns>
        /// <param name="input">Input.</param>
        /// <param name="charIndex">Char index.</param>
        /// <param name="addedChar">Added char.</param>
        private char ValidateInput(string input, int charIndex, char addedChar)
        {
            // Each typed character is checked in turn: letters and decimal digits pass, then
            // Char.IsNumber admits other numeric characters such as fractions or superscripts,
            // then the listed punctuation. Returning char 0 makes the input field drop the
            // character.
            if (Char.IsLetterOrDigit(addedChar))
            {
                return addedChar;
            }
            else if (Char.IsNumber(addedChar))
            {
                return addedChar;
            }
            else if (ValidCharacters.IndexOf(addedChar) >= 0)
            {
                return addedChar;
            }
            else if (addedChar == ' ')
            {
                // Disallow leading or consecutive spaces.
                if (charIndex == 0 || (charIndex > 0 && input[charIndex - 1] == ' ') ||
                    (charIndex < input.Length && input[charIndex] == ' '))
                {
                    // A space is dropped at the start of the text or next to an existing space on
                    // either side. Example: inserting at index 2 of "ab" finds input[1]='b' and no
                    // character after it, so the space is kept; inserting at index 2 of "a " finds
                    // input[1]=' ', so it is dropped.
                    return (char) 0;
                }
                return addedChar;
            }
            else
            {
                // Anything else, including other symbols and control characters, is rejected.
                return (char) 0;
            }
        }

        /// <summary>
        /// Runs when an input field ends editing, restoring display mode before applying the text.
        /// Empty text resets the title to DefaultArrangementName and returns before the controller
        /// is notified; any other text goes through the word filter and then on to the controller's
        /// OnRename.
        /// </summary>
        public void OnTitleEditComplete(string text)
        {
            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.gameObject.SetActive(false);
            }
            if (m_titleInputField != null)
            {
                m_titleInputField.gameObject.SetActive(false);
            }
            if (m_titleTMP)
            {
                m_titleTMP.gameObject.SetActive(true);
            }
            if (m_titleText)
            {
                m_titleText.gameObject.SetActive(true);
            }


            if (String.IsNullOrEmpty(text))
            {
                SetTitle(DefaultArrangementName, true);
                return;
            }
            else
            {
               
                // An empty result is treated as a pass, and a non-empty result as a match in the
                // word filter.
                string check_for_filtered_word = BeldabexResources.WordFilter.verifyString(text, true);  //Check against bad words list

                if (String.IsNullOrEmpty(check_for_filtered_word) == true)
                {
                    SetTitle(text, true);
                }
                else // This is a filtered word, so lets throw up a dialog.
                {
                    // A rejected name leaves m_title and the labels unchanged; the modal only
                    // informs the player, and execution continues to the controller notification
                    // below.
                    BeldabexGenericDialog genericDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, mandatory: true);
                    genericDialog.Title = "Invalid Name";
                    genericDialog.SubTitle = String.Empty;
                    genericDialog.Description = "Please choose another name for your arrangement.";
                }

                
            }

            // Reached for both accepted and filtered names; at this point the cell's title is the
            // new name when it was accepted and the previous name when it was filtered.
            if (shopCtrl != null)
            {
                shopCtrl.OnRename(this);
            }
        }

        // Helpers

        private void HideAllViewObjects()
        {
            // Every Show* method starts here, so exactly one button set is visible afterwards.
            m_useButton.gameObject.SetActive(false);
            m_saveButton.gameObject.SetActive(false);
            m_purchaseButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// There are four states: default shows Use; saved shows Use and Save; empty shows Save
        /// only; unpurchased shows Purchase only.
        /// </summary>
        public void ShowDefaultViewObjects()
        {
            HideAllViewObjects();
            m_useButton.gameObject.SetActive(true);
        }

        public void ShowSavedViewObjects()
        {
            HideAllViewObjects();
            
            m_useButton.gameObject.SetActive(true);
            m_saveButton.gameObject.SetActive(true);
        }

        public void ShowEmptyViewObjects()
        {
            HideAllViewObjects();
            m_saveButton.gameObject.SetActive(true);
        }

        public void ShowUnpurchasedViewObjects()
        {
            HideAllViewObjects();
            m_purchaseButton.gameObject.SetActive(true);
        }

        public string GetTitle()
        {
            return m_title;
        }

        /// <summary>
        /// The widgets receive the raw text, while m_title stores empty in place of null. The
        /// ellipsis clamp runs only when requested and only on the legacy label, as
        /// OnTitleEditComplete requests for edited names.
        /// </summary>
        public void SetTitle(string text, bool clamp = false)
        {
            m_title = !String.IsNullOrEmpty(text) ? text : string.Empty;

            if (m_titleTMP != null)
            {
                m_titleTMP.SetText(text);
            }

            if (m_titleText != null)
            {
                m_titleText.text = text;
                if (clamp && m_titleClamp != null)
                {
                    m_titleClamp.Clamp();
                }
            }
        }

        /// <summary>
        /// Sets the button's interactability and the rename icon's visibility together; ResetCell
        /// turns both off.
        /// </summary>
        public void SetTitleEditable(bool editable)
        {
            m_renameButton.interactable = editable;
            m_renameIcon.gameObject.SetActive(editable);
        }

        /// <summary>
        /// Writes the cost as a plain integer string to whichever cost labels exist.
        /// </summary>
        public void SetPurchaseCost(int cost, string resourceType)
        {
            if (m_purchaseCostText != null)
            {
                m_purchaseCostText.text = cost.ToString();
            }
            if (m_purchaseCostTMP != null)
            {
                m_purchaseCostTMP.text = cost.ToString();
            }
        }

    }
       

}
