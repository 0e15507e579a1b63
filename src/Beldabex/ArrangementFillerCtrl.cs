using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using static Alvotia.GenericDialog;

namespace Beldabex {
  /// <summary>
  /// Controls the interactions between the ArrangementFillerView and its underlying model.
  /// </summary>
  public class ArrangementFillerCtrl : MonoBehaviour {
    #region Members

    /// <summary>
    /// The view this controller manages.
    /// </summary>
    public ArrangementFillerView m_view;

    /// <summary>
    /// The button that triggers the auto-fill.
    /// </summary>
    public Button m_button;

    /// <summary>
    /// The subshop this controller works with to automatically fill the arrangement,
    /// using the colours selected in it.
    /// </summary>
    public FlowerSubshopCtrl m_flowerSubshop;

    /// <summary>
    /// The dialog title for when there are no flowers available for filling an arrangement.
    /// </summary>
    [SerializeField, Header("No Flowers Message")]
    private string m_errorTitle = "No Flowers";

    /// <summary>
    /// The dialog description when there are no flowers available for filling an arrangement.
    /// </summary>
    [SerializeField]
    private string m_errorDescription = "The arrangement could not be automatically filled because you don't have any flowers in your greenhouse.";

    /// <summary>
    /// Indicates whether or not to fill empty spaces for order when running an auto-fill.
    /// </summary>
    /// <value><c>true</c> if auto-fill fills empty spaces for order; otherwise, <c>false</c>.</value>
    private bool fillEmptySpacesForOrder = false;

    #endregion

    #region Monobehaviour

    /// <summary>
    /// Subscriptions are made in Awake so shop activation events raised before Start are still
    /// caught.
    /// </summary>
    private void Awake() {
      m_button.onClick.AddListener(handleButtonClicked);
      m_flowerSubshop.OnActivate += handleShopActivated;
      m_flowerSubshop.OnDeactivate += handleShopDeactivated;
    }

    /// <summary>
    /// Starts hidden and disabled unless the flower subshop was already activated; only an
    /// activation of the flower subshop makes the filler usable.
    /// </summary>
    private void Start() {
      if (!m_flowerSubshop.IsLoaded) {
        m_view.Hide();
        m_button.interactable = false;
      }
    }

    #endregion

    #region Interactions

    private void handleShopActivated(SubshopCtrl sender) {
      m_view.Show();
      m_button.interactable = true;
      // Each activation starts a fresh session, so the first fill after opening the shop never
      // fills empty spaces for order.
      fillEmptySpacesForOrder = false;
      Debug.Log("flower shop activated");
    }

    private void handleShopDeactivated(SubshopCtrl sender) {
      m_view.Hide();
      m_button.interactable = false;
    }

    /// <summary>
    /// Does nothing when no ArrangementFiller instance exists, so the button can be pressed without
    /// effect before it is ready.
    /// </summary>
    private void handleButtonClicked() {
      if (null != ArrangementFiller.Instance) {
        var result = ArrangementFiller.Instance.AutoFill(
                          new ArrangementFiller.GetColourIsSelected(m_flowerSubshop.GetColourIsSelected),
                          fillEmptySpacesForOrder);
        // A false result is reported to the player as having no flowers to fill with.
        if (false == result) {
          // display an error message.
          var gd = BeldabexGenericDialog.Create(DialogType.Okay, false, "generic", false, string.Empty);
          if (null != gd) {
            gd.Title = m_errorTitle;
            gd.Description = m_errorDescription;
            gd.SubTitle = string.Empty;
            // The error dialog offers only its Okay button.
            gd.SetReturnButtonActive(false);
          }
        } else {
          // After a successful fill, later presses in the same session also fill the empty spaces
          // for order.
          fillEmptySpacesForOrder = true;
        }
      }
    }
    #endregion
  }
}
