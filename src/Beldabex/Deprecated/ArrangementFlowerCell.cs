/*
 * Fills one inventory cell from a SeedEntry. It spawns the flower's inventory resource under the
 * anchor, wires that instance's ArrangementFlowerCellDraggable to the drag controller and back to
 * this cell, and sets the quality text, characteristic icon and name text. Each UI part is
 * optional and is skipped when its reference is unassigned.
 */
using Alvotia;
using Alvotia.ResourceManagement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Beldabex.Deprecated
{
    public class ArrangementFlowerCell : MonoBehaviour
    {

        public Image m_flowerImage;                // Image of the flower in this cell
        public Image m_characteristicImg;          // Characteristic of the flower in this cell
        public Text m_qualityTxt;                  // Quality of the flower in this cell
        public Text m_identityTxt;                 // Identity of the flower in this cell
        public RectTransform m_flowerAnchor;

        protected SeedEntry m_seedData;

        public DragAndDropCtrl m_dragAndDropCtrl;



        public SeedEntry SeedData
        {
            get { return m_seedData; }
            protected set { m_seedData = value; }
        }


        /// <summary>
        /// data is dereferenced by every branch, so it must be non-null whenever any UI reference
        /// is assigned. Each call instantiates another flower under the anchor; nothing here
        /// removes one made earlier.
        /// </summary>
        public void UpdateSeedData(SeedEntry data)
        {
            SeedData = data;

            // load flower
            if (m_flowerAnchor != null)
            {
                var instance = ResourceManager.Inventory.CreateResourceAtPath(data.InventoryResourcePath);
                instance.transform.SetParent(m_flowerAnchor.transform);
                instance.transform.localPosition = Vector3.zero;

                // The spawned resource must carry an ArrangementFlowerCellDraggable, otherwise the
                // next line throws.
                var draggable = instance.GetComponent<ArrangementFlowerCellDraggable>();
                draggable.m_controller = m_dragAndDropCtrl;
                draggable.m_parentCell = this;
            }

            // update the quality label
            if (m_qualityTxt != null)
            {
                m_qualityTxt.text = data.Quality.ToString();
            }

            // update the characteristic image
            if (m_characteristicImg != null)
            {
                var spriteName = SpritePathForCharacteristic(data.Characteristic);
                // The icon is taken from the SpriteRenderer on the resource found at the
                // characteristic's path.
                var sprite = ResourceManager.Inventory.GetResourceAtPath(spriteName).GetComponent<SpriteRenderer>()
                    .sprite;

                m_characteristicImg.sprite = sprite;
            }

            if (m_identityTxt != null)
            {
                m_identityTxt.text = data.Name;
            }
        }


        /// <summary>
        /// Any characteristic other than the three listed falls back to the brilliance sprite.
        /// </summary>
        private string SpritePathForCharacteristic(SeedEntry.CharacteristicType characteristic)
        {
            switch (characteristic)
            {
                case SeedEntry.CharacteristicType.Brilliance:
                    return BeldabexResources.BrillianceSprite;
                case SeedEntry.CharacteristicType.Fragrance:
                    return BeldabexResources.FragranceSprite;
                case SeedEntry.CharacteristicType.Longevity:
                    return BeldabexResources.LongevitySprite;
            }

            return BeldabexResources.BrillianceSprite;
        }


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
