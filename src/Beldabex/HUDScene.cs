/*
 * Exposes the HUD's serialized controls through read-only properties: the shop, freemium and
 * experience panels, coin, gem and key displays, settings view, XP control and greenhouse widget.
 * Other scenes use these to hide or configure HUD parts after loading HUDScene. The static
 * Instance is set in Awake and cleared in OnDestroy. It is therefore null until the HUD scene's
 * objects exist and again after teardown, so callers must wait for it to become non-null.
 */
using SimpleJSON;
using UnityEngine;

namespace Beldabex
{
    public class HUDScene : BeldabexScene
    {
        [Space(10)]
        [SerializeField] private ShopCtrl m_shopCtrl;
        [SerializeField] private AnimatedPanel m_freemiumPanel;
        [SerializeField] private BeldabexStoreDisplayCtrl m_coinsDisplayCtrl;
        [SerializeField] private BeldabexStoreDisplayCtrl m_gemsDisplayCtrl;
        [SerializeField] private BeldabexStoreDisplayCtrl m_keysDisplayCtrl;
        [SerializeField] private GameObject m_settingsView;
        [SerializeField] private AnimatedPanel m_experiencePanel;
        [SerializeField] private PlayerXpCtrl m_playerXpCtrl;
        [SerializeField] private GreenhouseWidgetCtrl m_grnHsWidgetCtrl;

        [Tooltip("Toggle (F)reemium Panel or E(X)perience Panel in editor")]
        [Space(10)]
        [SerializeField] bool m_allowDebug = false;

        public static HUDScene Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
             Instance = null;
        }

        public ShopCtrl shopCtrl { get { return m_shopCtrl; } }
        public AnimatedPanel freemiumPanel { get { return m_freemiumPanel; } }
        public BeldabexStoreDisplayCtrl coinsDisplayCtrl {  get { return m_coinsDisplayCtrl; } }
        public BeldabexStoreDisplayCtrl gemsDisplayCtrl { get { return m_gemsDisplayCtrl; } }
        public BeldabexStoreDisplayCtrl keysDisplayCtrl { get { return m_keysDisplayCtrl; } }
        public GameObject settingsView { get { return m_settingsView; } }
        public AnimatedPanel experiencePanel { get { return m_experiencePanel; } }
        public PlayerXpCtrl playerXpCtrl { get { return m_playerXpCtrl; } }
        public GreenhouseWidgetCtrl greenHouseWidgetCtrl { get { return m_grnHsWidgetCtrl; } }
    }
}
