/*
 * Console command that sends one note, error, warning and success message, each once without a
 * system tag and once with the "Sys1Sub1" tag, so that message kinds, filters and colouring can be
 * checked by eye.
 */
using UnityEngine;

namespace Jalnodor.UnfuddleSystem.Commands
{
    internal class TestUnfuddlerCommand : UnfuddleCommand
    {
        public TestUnfuddlerCommand()
        {
        }

        public override void Execute(string[] args)
        {
            this.LogNote("Test Message Note");
            // This tag matches Unfuddle.SubSystem.SYSTEM1SUB1, which has a colour mapping.
            this.LogNote("Test Message Note With System", "Sys1Sub1");
            this.LogError("Test Message Error");
            this.LogError("Test Message Error With System", "Sys1Sub1");
            this.LogWarning("Test Message Warning");
            this.LogWarning("Test Message Warning With System", "Sys1Sub1");
            this.LogSuccess("Test Message Success");
            this.LogSuccess("Test Message Success With System", "Sys1Sub1");
        }

        public override string HelpInfo()
        {
            return "Test command which generates a basic message of each type.";
        }
    }
}
