/*
 * Runs a sandbox flower-arranging round. On Start it hooks drag events from a scroller controller
 * and a world controller, then builds a random arrangement prefab. It fills nine flower cells with
 * fixed seeds of random quality and creates the rules controller that enables or disables the
 * continue button. Dragging a cell out of the scroller spawns a world flower that is already
 * picked up and hides the scroller; picking up a world flower also hides it, and dropping one
 * shows it again. Flower additions and removals are forwarded to the rules controller, and a
 * flower dropped on no target is removed from the scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngine.UI;

using Beldabex;

using Alvotia;
using Alvotia.ResourceManagement;





namespace Beldabex.Deprecated
{
    public class ArrangementScene : MonoBehaviour
    {
        /// <summary>
        /// Points per quality level for each seed. It is also a factor in the maximum score, so
        /// changing it scales both together.
        /// </summary>
        private const int SCORE_BASE = 6000;

        public Alvotia.DragAndDropCtrl m_worldDragAndDropCtrl;
        public Alvotia.DragAndDropCtrl m_scrollerDragAndDropCtrl;
        public ScrollRect m_arrangementFlowersScrollView;
        public SpriteInventory m_flowerSpriteInventory;

        public Arrangement m_arrangement;
        /// <summary>
        /// CreateFlowerInventory1 writes to indices 0 through 8 directly, so this list must hold at
        /// least nine cells.
        /// </summary>
        public List<ArrangementFlowerCell> m_flowerCells = new List<ArrangementFlowerCell>();
        public ArrangementRulesView m_arrangmentRulesView;
        /// <summary>
        /// Stays null when no rules view is assigned. The flower add and remove handlers check for
        /// that before forwarding.
        /// </summary>
        protected ArrangementRulesCtrl m_arrangmentRules;

        public Transform m_arrangementRoot;

        /// <summary>
        /// Must be assigned. The completion handlers use it without a null check, and CreateRules1
        /// always calls one of them.
        /// </summary>
        [SerializeField]
        protected Button m_continueBtn;







        /// <summary>
        /// These subscriptions are made once here. OnNewGame only rebinds the arrangement's own
        /// events, so it can run again without doubling these.
        /// </summary>
        void Start()
        {
            if(m_scrollerDragAndDropCtrl != null)
            {
                m_scrollerDragAndDropCtrl.DropTargetExitedEvent += OnScrollerDraggableExited;
            }
            if(m_worldDragAndDropCtrl != null)
            {
                m_worldDragAndDropCtrl.DraggableDroppedEvent+= OnWorldDraggableDropped;
                m_worldDragAndDropCtrl.DraggablePickedUpEvent += OnWorldDraggablePickedUp;
            }

            OnNewGame();
        }

        /// <summary>
        /// Order matters here. CreateRules1 reads the new arrangement's TotalNodes, so the
        /// arrangement must exist first. OnReset acts on the old arrangement before
        /// CreateArrangement1 destroys it.
        /// </summary>
        public void OnNewGame()
        {
            OnReset();

            CreateArrangement1();
            CreateFlowerInventory1();
            CreateRules1();
        }

        
        public void OnReset()
        {
            if(m_arrangement != null)
            {
                m_arrangement.Reset();
            }
        }

        /// <summary>
        /// Handlers are detached from the old arrangement so its events no longer reach this scene
        /// once it is replaced.
        /// </summary>
        void CreateArrangement1()
        {
            if(m_arrangement != null)
            {
                DestroyObject(m_arrangement.gameObject);
                m_arrangement.FlowerRemovedEvent -= OnFlowerRemovedFromArranagement;
                m_arrangement.FlowerAddedEvent -= OnFlowerAddedToArranagement;
            }

            // With int bounds, Random.Range excludes the maximum, so rIdx is 0 to 3. Each of the
            // four prefabs is equally likely, and the modulo leaves the value unchanged.
            var rIdx = UnityEngine.Random.Range(0, 4);
            switch (rIdx % 4)
            {
                case 0:
                    m_arrangement = ResourceManager.Inventory.CreateResourceAtPath("Prefabs/Beldabex/Arrangements/R&D/HandTied").GetComponent<Arrangement>();
                    break;
                case 1:
                    m_arrangement = ResourceManager.Inventory.CreateResourceAtPath("Prefabs/Beldabex/Arrangements/R&D/Pomander").GetComponent<Arrangement>();
                    break;
                case 2:
                    m_arrangement = ResourceManager.Inventory.CreateResourceAtPath("Prefabs/Beldabex/Arrangements/R&D/Waterfall").GetComponent<Arrangement>();
                    break;
                default:
                    m_arrangement = ResourceManager.Inventory.CreateResourceAtPath("Prefabs/Beldabex/Arrangements/R&D/Posy").GetComponent<Arrangement>();
                    break;
            }
            
            // Without a root, the new arrangement stays at the position and parent it was created
            // with.
            if(m_arrangementRoot != null)
            {
                m_arrangement.transform.SetParent(m_arrangementRoot);
                m_arrangement.transform.localPosition = Vector3.zero;
            }

            if (m_scrollerDragAndDropCtrl != null)
            {
                m_arrangement.SetDragAndDropCtrl(m_worldDragAndDropCtrl);
            }

            // These subscriptions are removed at the start of the next CreateArrangement1 call.
            m_arrangement.FlowerRemovedEvent += OnFlowerRemovedFromArranagement;
            m_arrangement.FlowerAddedEvent += OnFlowerAddedToArranagement;
        }

        /// <summary>
        /// Gives the nine cells fixed rose, lily and tulip seeds with set colours and
        /// characteristics; only quality, and therefore points, is random. Points are always
        /// Quality times SCORE_BASE.
        /// </summary>
        void CreateFlowerInventory1()
        {
            SeedEntry seed = null;

            seed = new SeedEntry("0");
            seed.Name = "0";
            // Integer Range excludes the upper bound, so quality here is 2 or 3 and points are
            // 12000 or 18000.
            seed.Quality = UnityEngine.Random.Range(2, 4);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Rose/InventoryRedRose";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Rose/ArrangementRedRoseSmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Brilliance;
            seed.Colour = SeedEntry.FlowerColour.Red;
            m_flowerCells[0].UpdateSeedData(seed);


            seed = new SeedEntry("1");
            seed.Name = "1";
            // Quality is 1 or 2 here, so points are 6000 or 12000.
            seed.Quality = UnityEngine.Random.Range(1, 3);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Lily/InventoryRedLily";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Lily/ArrangementRedLilySmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Brilliance;
            seed.Colour = SeedEntry.FlowerColour.Red;
            m_flowerCells[1].UpdateSeedData(seed);

            seed = new SeedEntry("2");
            seed.Name = "2";
            seed.Quality = UnityEngine.Random.Range(1, 3);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Lily/InventoryYellowLily";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Lily/ArrangementYellowLilySmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Brilliance;
            seed.Colour = SeedEntry.FlowerColour.Yellow;
            m_flowerCells[2].UpdateSeedData(seed);

            seed = new SeedEntry("3");
            seed.Name = "3";
            // This seed, like cells 0 and 6, uses the higher 2-to-3 quality band. The other six
            // seeds use 1 to 2.
            seed.Quality = UnityEngine.Random.Range(2, 4);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Tulip/InventoryBlueTulip";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Tulip/ArrangementBlueTulipSmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Fragrance;
            seed.Colour = SeedEntry.FlowerColour.Blue;
            m_flowerCells[3].UpdateSeedData(seed);

            seed = new SeedEntry("4");
            seed.Name = "4";
            seed.Quality = UnityEngine.Random.Range(1, 3);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Rose/InventoryBlueRose";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Rose/ArrangementBlueRoseSmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Fragrance;
            seed.Colour = SeedEntry.FlowerColour.Blue;
            m_flowerCells[4].UpdateSeedData(seed);

            seed = new SeedEntry("5");
            seed.Name = "5";
            seed.Quality = UnityEngine.Random.Range(1, 3);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Lily/InventoryBlueLily";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Lily/ArrangementBlueLilySmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Fragrance;
            seed.Colour = SeedEntry.FlowerColour.Blue;
            m_flowerCells[5].UpdateSeedData(seed);

            seed = new SeedEntry("6");
            seed.Name = "6";
            seed.Quality = UnityEngine.Random.Range(2, 4);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Rose/InventoryYellowRose";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Rose/ArrangementYellowRoseSmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Longevity;
            seed.Colour = SeedEntry.FlowerColour.Yellow;
            m_flowerCells[6].UpdateSeedData(seed);

            seed = new SeedEntry("7");
            seed.Name = "7";
            seed.Quality = UnityEngine.Random.Range(1, 3);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Tulip/InventoryYellowTulip";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Tulip/ArrangementYellowTulipSmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Longevity;
            seed.Colour = SeedEntry.FlowerColour.Yellow;
            m_flowerCells[7].UpdateSeedData(seed);

            seed = new SeedEntry("8");
            seed.Name = "8";
            seed.Quality = UnityEngine.Random.Range(1, 3);
            seed.Points = seed.Quality * SCORE_BASE;
            seed.InventoryResourcePath = "Prefabs/Beldabex/Arrangements/R&D/InventoryFlowers/Tulip/InventoryRedTulip";
            seed.ArrangementResourcePath = "Prefabs/Beldabex/Arrangements/R&D/ArrangementFlowers/Tulip/ArrangementRedTulipSmall";
            seed.Characteristic = SeedEntry.CharacteristicType.Longevity;
            seed.Colour = SeedEntry.FlowerColour.Red;
            m_flowerCells[8].UpdateSeedData(seed);
        }

        /// <summary>
        /// The maximum score is the node count times 2 times SCORE_BASE. For example, an
        /// arrangement with 5 nodes gives 5 * 2 * 6000 = 60000.
        /// </summary>
        void CreateRules1()
        {
            if (m_arrangmentRulesView != null)
            {
                int maxScore = m_arrangement.TotalNodes * 2 * SCORE_BASE;
                m_arrangmentRules = new ArrangementRulesCtrl(m_arrangmentRulesView, maxScore);
                m_arrangmentRules.ArrangementCompleteEvent += OnArrangementComplete;
                m_arrangmentRules.ArrangementIncompleteEvent += OnArrangementIncomplete;
            }
            // The button starts disabled whether or not a rules controller was made. Without a
            // rules view, nothing here subscribes OnArrangementComplete, so the button stays
            // disabled.
            OnArrangementIncomplete();
        }


        void Update()
        {

        }










        /// <summary>
        /// Fires when a dragged item leaves the scroller's drop target. The scroller is hidden and
        /// the cell's drag is ended. For a flower cell, a world flower is then spawned from that
        /// cell's seed and starts out picked up, so the gesture carries on as a world drag.
        /// </summary>
        public void OnScrollerDraggableExited(Draggable draggable, DropTarget dropTarget)
        {
            if(m_arrangementFlowersScrollView != null)
            {
                m_arrangementFlowersScrollView.gameObject.SetActive(false);
                draggable.OnDropped();     
           
                ArrangementFlowerCellDraggable cellDraggable = draggable as ArrangementFlowerCellDraggable;
                // The sprite inventory acts only as a gate. The flower itself is built from the
                // seed's arrangement path, not from a sprite.
                if(cellDraggable && m_flowerSpriteInventory)
                {
                    CreateArrangementFlower(cellDraggable.m_parentCell.SeedData);
                }
            }
        }

        /// <summary>
        /// Hides the scroller while a world flower is being carried. OnWorldDraggableDropped shows
        /// it again.
        /// </summary>
        public void OnWorldDraggablePickedUp(Draggable draggable, DropTarget dropTarget)
        {
            if(m_arrangementFlowersScrollView != null)
            {
                m_arrangementFlowersScrollView.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A drop with no target counts as taking the flower out, so it is removed from the scene.
        /// Because arrangement is passed as null, the rules controller is not told about this
        /// removal.
        /// </summary>
        public void OnWorldDraggableDropped(Draggable draggable, DropTarget dropTarget)
        {
            if(dropTarget == null)
            {
                ArrangementFlower flower = draggable.GetComponent<ArrangementFlower>();
                OnFlowerRemovedFromArranagement(flower, null, null);
            }

            if(m_arrangementFlowersScrollView != null)
            {
                m_arrangementFlowersScrollView.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The add is forwarded only when rules exist and an arrangement is given, so scoring
        /// follows flowers placed on nodes.
        /// </summary>
        public void OnFlowerAddedToArranagement(ArrangementFlower flower, ArrangementNode node, Arrangement arrangement)
        {
            if(m_arrangmentRules != null && arrangement != null)
            {
                m_arrangmentRules.OnFlowerAdded(flower, node, arrangement);
            }
        }

        /// <summary>
        /// flower can be null, for example when the dropped draggable has no ArrangementFlower.
        /// Unity's boolean check then skips the scene removal.
        /// </summary>
        public void OnFlowerRemovedFromArranagement(ArrangementFlower flower, ArrangementNode node, Arrangement arrangement)
        {
            if(flower)
            {
                flower.RemoveFromScene();
            }

            if(m_arrangmentRules != null && arrangement != null)
            {
                m_arrangmentRules.OnFlowerRemoved(flower, node, arrangement);
            }
        }





        public void OnArrangementComplete()
        {
            m_continueBtn.interactable = true;
        }

        public void OnArrangementIncomplete()
        {
            m_continueBtn.interactable = false;
        }





        /// <summary>
        /// Creates the seed's arrangement prefab and binds it to the world drag controller. It
        /// calls OnPointerDown with no event data so the flower starts out picked up, then stores
        /// the seed and parents the flower to this scene object. Returns null when the prefab
        /// cannot be created.
        /// </summary>
        private GameObject CreateArrangementFlower(SeedEntry data)
        {
            GameObject newFlower = ResourceManager.Inventory.CreateResourceAtPath( data.ArrangementResourcePath );

            if(newFlower)
            {
                ArrangementFlower flowerComponent = newFlower.GetComponent<ArrangementFlower>();
                if(flowerComponent)
                {
                    flowerComponent.m_controller = m_worldDragAndDropCtrl;
                    flowerComponent.OnPointerDown(null);
                    flowerComponent.SeedData = data;
                }    

                newFlower.transform.SetParent(this.gameObject.transform);
                // The flower is moved to the pointer only if the left button went down this frame.
                // Otherwise it keeps the position set when it was created and parented.
                if (Input.GetMouseButtonDown(0)) 
                {
                    newFlower.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition); 
                }
            }
            return newFlower;
        }
    }
}
