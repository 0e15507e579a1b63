/*
 * Switches an editable map entity's sprites between two sorting layers, so they draw in the
 * editing layer while it is being edited and in the world-object layer otherwise.
 */
using UnityEngine;


#region EDITABLE VIEW
namespace Beldabex
{
    public class MapEditableView : MapEntityView
    {
        #region VARIABLES
        protected const string WORLD_LAYER = "WorldObject";
        protected const string EDIT_LAYER = "Editing";
        #endregion

        #region METHODS
        public virtual void SetEditing(bool isEditing)
        {
            if (m_spriteRenderers != null)
            {
                for (int n = m_spriteRenderers.Length, i = 0; i < n; ++i)
                {
                    SpriteRenderer spriteRenderer = m_spriteRenderers[i];
                    if (spriteRenderer != null)
                    {
                        // Null slots are skipped, and every other renderer gets the same layer
                        // name, so none is left on the other layer after a call.
                        spriteRenderer.sortingLayerName = (isEditing) ? EDIT_LAYER : WORLD_LAYER;
                    }
                }
            }
        }
        #endregion
    }
}
#endregion
