/*
 * Tutorial action that sets the static ArrangementViewInputCtrl.CustomizeModeDisabled flag to a
 * value fixed at construction; being static, the setting is not tied to any one view instance.
 */
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ArrangementCustomization : ITutorialAction
    {
        private readonly bool m_customizeModeDisabled;

        private GTA_ArrangementCustomization() { }

        public GTA_ArrangementCustomization(bool customizeModeDisabled)
        {
            m_customizeModeDisabled = customizeModeDisabled;
        }

        public void Invoke()
        {
            ArrangementViewInputCtrl.CustomizeModeDisabled = m_customizeModeDisabled;
        }
    }
}
