/*
 * Colours a cell's sprite orange when its region is unowned, and white or grey as the cell enters
 * or leaves any camera's view.
 */
namespace Beldabex
{
    using UnityEngine;

    using Alvotia.ResourceManagement;

    public class CellView : MonoBehaviour
    {
        private static Sprite m_grassSpr; 
        private static Sprite m_shrubSpr = null;

        private SpriteRenderer m_renderer;

        [SerializeField]
        private SpriteRenderer m_bgRenderer;
        private GameObject m_overgrowth;


        public void UpdateGround(CellData cellData)
        {
            CellData cell = cellData;

            // The renderer is looked up once, on the first call.
            if(m_renderer == null)
            {
                m_renderer = gameObject.GetComponent<SpriteRenderer>();
            }

            if (m_renderer)
            {
            }

            // An owned region leaves the current colour as it is, and the visibility callbacks
            // below overwrite this tint.
            if(!cell.ParentRegion.Owned)
            {
                m_renderer.color = new Color(1.0f, 0.56f, 0.16f);
            }

            UpdateOvergrowth();
        }

        private void UpdateOvergrowth()
        {
        }

        private void OnBecameVisible()
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }

        private void OnBecameInvisible()
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }
}
