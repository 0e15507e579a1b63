/*
 * Base for components that act on sales. While enabled, each one claims the ArrangementTimer's
 * single listener slot with its own handler.
 */
using UnityEngine;

using TinyJSON;
using Alvotia;

using Beldabex;


namespace Beldabex {
  public abstract class ArrangementTimerListener : MonoBehaviour {
    public Player player {
      get; private set;
    }

    #region Monobehaviour method
    protected virtual void Start() {
      player = PlayerManager.Instance.LocalPlayer;
    }

    protected virtual void OnEnable() {
      if(null != ArrangementTimer.Instance) {
        if (null != ArrangementTimer.Instance.arrangementSoldListener) {
          // If another handler already holds the slot, this one only logs a warning and does not
          // take it.
          Debug.LogWarning ("ArrangementTimer already has an arrangementSoldListener.  Only one can be assigned at a time.", this);
        } else {
          ArrangementTimer.Instance.arrangementSoldListener = handleArrangementSold;
        }
      }
    }

    protected virtual void OnDisable() {
      // Delegate equality matches both the target instance and the method, so only this
      // component's own handler gets cleared.
      if( null != ArrangementTimer.Instance && ArrangementTimer.Instance.arrangementSoldListener == handleArrangementSold ) {
        ArrangementTimer.Instance.arrangementSoldListener = null;
      }
    }
    #endregion

    protected abstract void handleArrangementSold (ArrangementData arrangement);
  }
}
