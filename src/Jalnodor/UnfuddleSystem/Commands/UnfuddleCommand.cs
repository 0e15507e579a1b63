/*
 * Base class for console commands. Unfuddle creates each instance by reflection, gives it retain
 * and release callbacks, then passes the text after the first dot to ParseArgs and hands the
 * result to Execute. HelpInfo supplies the text shown by the help command.
 */
namespace Jalnodor.UnfuddleSystem.Commands
{
	public abstract class UnfuddleCommand
    {
        public delegate void UnfuddleCommandDelegate(UnfuddleCommand cmd);
        private UnfuddleCommandDelegate _retainFunction = null;
        private UnfuddleCommandDelegate _releaseFunction = null;
        /// <summary>
        /// The delegates can be set only once, and only as a non-null pair; later calls are
        /// ignored, so a command cannot be moved to other callbacks.
        /// </summary>
        public void SetRetentionDelegates(UnfuddleCommandDelegate retain, UnfuddleCommandDelegate release)
        {
            if (_retainFunction == null && _releaseFunction == null && retain != null && release != null)
            {
                _retainFunction = retain;
                _releaseFunction = release;
            }
        }

        public abstract string HelpInfo();
        public virtual string[] ParseArgs(string argsStr)
        {
            return argsStr.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        public abstract void Execute(string[] args);
        /// <summary>
        /// Lets a command keep itself referenced after Execute returns, and Release undoes that;
        /// without delegates both calls do nothing.
        /// </summary>
        protected void Retain()
        {
            if (_retainFunction != null)
            {
                _retainFunction(this);
            }
            else
            {
                // no retain function provided
            }
        }

        public void Release()
        {
            if (_releaseFunction != null)
            {
                _releaseFunction(this);
            }
            else
            {
                // no release function provided
            }
        }
    }
}
