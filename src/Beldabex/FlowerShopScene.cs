using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Alvotia;
using Alvotia.SceneManagement;
using Alvotia.ResourceManagement;

namespace Beldabex
{
    public class FlowerShopScene : BeldabexScene
    {
        public const string k_sceneName = "FlowerShopScene";
        [SerializeField] private FlowerShopCtrl m_flowerShop;

        public static FlowerShopScene Instance { get; private set; }
        public FlowerShopCtrl FlowerShop { get { return m_flowerShop; } }
        public static OrderData CurrentArrangementOrder { get; set; }

        void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// Subclass of <see cref="Alvotia.SceneManagement.Scene"/> that represents a scene to be loaded. Provides methods to preload scene objects and to specify dependencies. 
        ///  @see com.alvotia.Scene
        /// </summary>
        /// <param name="progressDelegate"></param>
        /// <returns></returns>
        public override IEnumerator LoadScene( ProgressDelegate progressDelegate = null)
        {
            //load base scene
            yield return base.LoadScene(progressDelegate);

            Alvotia.SceneManagement.SceneManager sceneMgr = Alvotia.SceneManagement.SceneManager.Instance;
            yield return sceneMgr.LoadScene("HUDScene");

            //wait for a frame
            yield return null;

            //wait for HUDScene to be loaded
            while (HUDScene.Instance == null)
            {
                yield return null;
            }

            // Hides HUD parts that do not belong in the shop; the HUD instance is shared between
            // scenes.
            HUDScene.Instance.freemiumPanel.Hide(this);
            HUDScene.Instance.experiencePanel.Hide(this);
            HUDScene.Instance.keysDisplayCtrl.gameObject.SetActive(false);
            HUDScene.Instance.settingsView.SetActive(false);
            HUDScene.Instance.greenHouseWidgetCtrl.gameObject.SetActive(false);
            m_flowerShop.Initialize(HUDScene.Instance.shopCtrl, CurrentArrangementOrder);
            // The order is consumed once, so a later visit does not reuse it.
            CurrentArrangementOrder = null;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            //Send scene to crashlytics
            BeldabexNativeBridge.SetCrashlyticsString("scene", k_sceneName);
        }

        /// <summary>
        /// Provides an <see cref="IEnumerator"/> to unload a scene
        /// </summary>
        /// <param name="progressDelegate"></param>
        /// <returns></returns>
        public override IEnumerator UnloadScene(ProgressDelegate progressDelegate = null)
        {
            yield return base.UnloadScene(progressDelegate);

            DialogManager.Instance.ClearDialogs();
        }
    }
}
