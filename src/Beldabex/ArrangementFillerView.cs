namespace Beldabex {
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// A view for the ArrangementFiller.
  /// </summary>
  public class ArrangementFillerView : MonoBehaviour {
    #region Lifecycle

    /// <summary>
    /// Visibility is the active state of the whole GameObject.
    /// </summary>
    public void Show() {
      this.gameObject.SetActive(true);
    }

    public void Hide() {
      this.gameObject.SetActive(false);
    }
    #endregion
  }
}
