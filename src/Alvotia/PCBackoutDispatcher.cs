/*
 * Backout source for Windows and macOS players and editors. It fires the base backout event on
 * each Escape press. On any other platform, IsValidPlatform returns false and the base Start
 * destroys the component.
 */
using UnityEngine;

namespace Alvotia {
    public class PCBackoutDispatcher : BackoutDispatcher {
        protected override bool IsValidPlatform() {
            return Application.platform == RuntimePlatform.WindowsPlayer ||
                   Application.platform == RuntimePlatform.OSXPlayer ||
                   Application.platform == RuntimePlatform.WindowsEditor ||
                   Application.platform == RuntimePlatform.OSXEditor;
        }

        protected override void Update() {
            bool keyDown = Input.GetKeyDown(KeyCode.Escape);
            if(keyDown) {
                FireBackoutEvent();
            }
        }
    }
}
