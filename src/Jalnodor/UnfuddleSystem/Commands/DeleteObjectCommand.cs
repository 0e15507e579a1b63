/*
 * Console command that finds one scene object by the name given as its only argument and destroys
 * it, logging a note whether or not the object was found.
 */
using UnityEngine;

namespace Jalnodor.UnfuddleSystem.Commands
{
    internal class DeleteObjectCommand : UnfuddleCommand
    {
        public DeleteObjectCommand()
        {
        }

        public override void Execute(string[] args)
        {
            // Any argument count other than exactly one does nothing and logs nothing.
            if (args.Length == 1)
            {
                GameObject destroyedObject = GameObject.Find(args[0]);
                if (destroyedObject != null )
                {
                    GameObject.Destroy(destroyedObject);
                    // Unity destroys objects at the end of the frame, so the name can still be
                    // read here.
                    this.LogNote(string.Format("The object '{0}' has been destroyed!", destroyedObject.name));
                }
                else
                {
                    this.LogNote(string.Format("The object '{0}' was not found and could not be destroyed!", args[0]));
                }
            }
        }

        public override string HelpInfo()
        {
            return "Locates the object matching the name provided and deletes it from the scene.";
        }
    }
}
