/*
 * Keeps a row of colour filter toggles and a select-all toggle in step with the flower subshop's
 * colour selection. Refresh copies the subshop state onto the colour toggles without
 * notifications. A change to any colour toggle writes every toggle back to the subshop, and
 * turning select-all on clears all colour toggles. Select-all is on exactly when no colour is
 * selected, and it cannot be clicked while on.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using Alvotia.Audio;

namespace Beldabex
{
    public class ColorFilterToggleCtrl : MonoBehaviour
    {
        [SerializeField]
        private FlowerSubshopCtrl m_flowerSubshopCtrl = null;

        [SerializeField]
        private Toggle m_selectAll = null;

        [SerializeField]
        private SfxPlayer m_onToggleChangedSfx = null;

        [SerializeField]
        [Tooltip("Order of assigned Toggles much match FlowerEntry.FlowerColour")]
        private Toggle[] m_colorToggles = null;

        /// <summary>
        /// A colour counts as on only while ColourSelectionValue is above zero, so a zero value
        /// shows every colour off and select-all on.
        /// </summary>
        public void Refresh()
        {
            bool allColorsAreOff = true;

            for (int index = 0; index < m_colorToggles.Length; ++index)
            {
                bool isOn = m_flowerSubshopCtrl.ColourSelectionValue > 0 && m_flowerSubshopCtrl.GetColourIsSelected((FlowerEntry.FlowerColour)index);
                m_colorToggles[index].SetIsOnWithoutNotify(isOn);

                if (allColorsAreOff && isOn)
                {
                    allColorsAreOff = false;
                }
            }

            if (m_selectAll.isOn != allColorsAreOff)
            {
                m_selectAll.isOn = allColorsAreOff;
            }

            m_selectAll.interactable = !m_selectAll.isOn;
        }

        private void OnEnable()
        {
            // Refresh runs before the listeners are added, so setting select-all here triggers no
            // handler.
            Refresh();

            m_flowerSubshopCtrl.OnActivate += handleFlowerSubshopActivated;

            for (int index = 0; index < m_colorToggles.Length; ++index)
            {
                m_colorToggles[index].onValueChanged.AddListener(handleToggleChanged);
            }

            m_selectAll.onValueChanged.AddListener(handleSelectAllChanged);
        }

        private void OnDisable()
        {
            m_flowerSubshopCtrl.OnActivate -= handleFlowerSubshopActivated;

            for (int index = 0; index < m_colorToggles.Length; ++index)
            {
                m_colorToggles[index].onValueChanged.RemoveAllListeners();
            }

            m_selectAll.onValueChanged.RemoveAllListeners();
        }

        private void handleFlowerSubshopActivated(SubshopCtrl sender)
        {
            Refresh();
        }

        private void handleSelectAllChanged(bool value)
        {
            // Turning each colour off fires handleToggleChanged, which writes the cleared
            // selection to the subshop; turning select-all off does nothing here.
            if (value)
            {
                for (int index = 0; index < m_colorToggles.Length; ++index)
                {
                    if (m_colorToggles[index].isOn)
                    {
                        m_colorToggles[index].isOn = false;
                    }
                }

                m_selectAll.interactable = false;
            }
        }

        private void handleToggleChanged(bool value)
        {
            bool allColorsAreOff = true;

            for (int index = 0; index < m_colorToggles.Length; ++index)
            {
                bool isSelected = m_colorToggles[index].isOn;

                m_flowerSubshopCtrl.SetColourIsSelected((FlowerEntry.FlowerColour)index, isSelected);

                if (allColorsAreOff && isSelected)
                {
                    allColorsAreOff = false;
                }
            }

            if (m_selectAll.isOn != allColorsAreOff)
            {
                m_selectAll.isOn = allColorsAreOff;
            }

            m_selectAll.interactable = !m_selectAll.isOn;

            // Equivalent to value || allColorsAreOff: the sound plays when a colour turns on, or
            // when turning one off leaves none selected. With two colours on, turning off the
            // first is silent and turning off the second plays it.
            if (!value && allColorsAreOff || value)
            {
                if (m_onToggleChangedSfx != null)
                {
                    m_onToggleChangedSfx.PlaySfx();
                }
            }
        }
    }
}
