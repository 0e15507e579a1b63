/*
 * Console command that wipes all locally stored Unity PlayerPrefs keys and values, then reports
 * the wipe as a note through the logging extensions.
 */
using UnityEngine;

namespace Jalnodor.UnfuddleSystem.Commands
{
    internal class ClearPlayerPrefsCommand : UnfuddleCommand
    {
        public ClearPlayerPrefsCommand()
        {
        }

        public override void Execute(string[] args)
        {
            PlayerPrefs.DeleteAll();
            this.LogNote("Cleared playerPrefs.");
        }

        public override string HelpInfo()
        {
            return "Clears local Unity PlayerPrefs.";
        }
    }
}
