/*
 * Console command that logs its parsed arguments as one note, comma separated in brackets; for
 * example, arguments a and b give "[a, b]".
 */
using UnityEngine;

namespace Jalnodor.UnfuddleSystem.Commands
{
    internal class EchoCommand : UnfuddleCommand
    {
        public EchoCommand()
        {
        }

        public override void Execute(string[] args)
        {
            this.LogNote(string.Format("[{0}]", string.Join(", ", args)));
        }

        public override string HelpInfo()
        {
            return "Test command which will output to as a log message all arguments provided to it.";
        }
    }
}
