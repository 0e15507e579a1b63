/*
 * Gives planters a map view whose SetEditing does nothing.
 */
namespace Beldabex
{
    public class PlanterView : MapEditableView
    {
        /// <summary>
        /// The empty body means the base SetEditing is not called for planters.
        /// </summary>
        public override void SetEditing(bool isEditing)
        {
        }
    }
}
