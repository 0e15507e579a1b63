/*
 * Backout source for Android. It fires the base backout event on each frame where Escape goes
 * down, which on Android is the back button.
 */
using UnityEngine;

namespace Alvotia {
    public class AndroidBackoutDispatcher : BackoutDispatcher {

        protected override bool IsValidPlatform() {
            return Application.platform == RuntimePlatform.Android;
        }

        protected override void Update() {
            bool keyDown = Input.GetKeyDown(KeyCode.Escape);
            if(keyDown) {
                FireBackoutEvent();
            }
        }
    }
}
