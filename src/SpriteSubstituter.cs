using System;
using System.Collections.Generic;
using MAR.Catalogs;
using MAR.Exceptions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Allows you to assign a Catalog Asset to any Unity Object (Image/Renderer/etc) by name to keep the objects Sprite dynamic</summary>
[ExecuteInEditMode]
[DisallowMultipleComponent]
public class SpriteSubstituter : MonoBehaviour
{
    /// <summary>
    /// The flags to determin when to update the image.
    /// </summary>
    [Flags]
    public enum UpdatePhases {
        /// <summary>
        /// The substituter will update in the awake phase
        /// </summary>
        Awake = 1,
        /// <summary>
        /// The substituter will update in the start phase
        /// </summary>
        Start = 2,
        /// <summary>
        /// The substituter will update in the on enable phase
        /// </summary>
        OnEnable = ( Awake | Start )
    }

    /// <summary>
    /// A callback to pull all used Substituters
    /// </summary>
    public delegate void PollUsedAssetsDelegate( ref Dictionary<string, int> poll );
    /// <summary>
    /// A callback to tell the user that an bundle is waiting to be downloaded
    /// </summary>
    public delegate void WaitingOnBundleDownload(string bundleName);

    [SerializeField]
    private bool m_OverrideSelectable;
    [SerializeField]
    private bool m_OverrideImage;
    [SerializeField]
    private bool m_OverrideSwapInterface;
    [SerializeField]
    private bool m_UseSimpleButtons;
    [SerializeField]
    private bool m_OverrideSpriteRenderer;
    [SerializeField]
    private bool m_OverrideSpriteSheetInterface;

    /// <summary>
    /// A static registry of all substituters: instances join in Awake, and RefreshAllAssets and
    /// PollUsedAssets iterate it.
    /// </summary>
    private static   List<SpriteSubstituter> m_SpriteSubstituters = new List<SpriteSubstituter>();

    //Resource Loading

    /// <summary>A way to declare an 'empty' sprite - declaring sprite names as this constant will not load anything nor error out if nothing can be found</summary>
    public const string LOAD_NO_ASSET = "NONE";
    [SerializeField]
    private string m_ImageName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private string m_SelectableHighlightedName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private string m_SelectablePressedName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private string m_SelectableDisabledName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private string m_SelectableTargetName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private string m_RendererName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private string[] m_SpriteSwapNames = new string[0];
    [SerializeField]
    private string m_SpriteSheetName = SpriteSubstituter.LOAD_NO_ASSET;
    [SerializeField]
    private SpriteSubstituter.UpdatePhases m_UpdatePhases = SpriteSubstituter.UpdatePhases.Awake;
    [SerializeField]
    private ResourceCatalog m_ResourceCatalog;

    private Image m_Image;
    private Selectable m_Selectable;
    private Component m_SwapInterface;
    private SpriteRenderer m_SpriteRenderer;
    private Component m_SpriteSheetInterface;

    //Accessors
    /// <summary>Gets or sets the name of the image asset</summary>
    /// <value>The name of the image.</value>
    public string imageName { get { return m_ImageName; } set { m_ImageName = value; } }
    /// <summary>Gets or sets the name of the highlighted state for a MAR Selectable</summary>
    /// <value>The name of the selectable highlighted.</value>
    public string selectableHighlightedName { get { return m_SelectableHighlightedName; } set { m_SelectableHighlightedName = value; } }
    /// <summary>Gets or sets the name of the pressed state for a MAR Selectable</summary>
    /// <value>The name of the selectable pressed.</value>
    public string selectablePressedName { get { return m_SelectablePressedName; } set { m_SelectablePressedName = value; } }
    /// <summary>Gets or sets the name of the disabled state for a MAR Selectable</summary>
    /// <value>The name of the selectable disabled.</value>
    public string selectableDisabledName { get { return m_SelectableDisabledName; } set { m_SelectableDisabledName = value; } }
    /// <summary>Gets or sets the name of the target asset (when the state is 'normal') for a MAR Selectable</summary>
    /// <value>The name of the selectable target.</value>
    public string selectableTargetName { get { return m_SelectableTargetName; } set { m_SelectableTargetName = value; } }
    /// <summary>Gets or sets the name of the target asset for a SpriteRenderer</summary>
    /// <value>The name of the renderer.</value>
    public string rendererName { get { return m_RendererName; } set { m_RendererName = value; } }
    /// <summary>Gets or sets the name of the sprites in a sprite swap</summary>
    /// <value>The name of the sprite swaps (the order you want to swap sprites in).</value>
    public string[] spriteSwapNames { get { return m_SpriteSwapNames; } set { m_SpriteSwapNames = value; } }
    /// <summary>Gets or sets the name of the sprite sheet</summary>
    /// <value>The name of the sprite sheet.</value>
    public string spriteSheetName { get { return m_SpriteSheetName; } set { m_SpriteSheetName = value; } }
    /// <summary>Gets or sets when the various assets should update</summary>
    /// <value>The update phase.</value>
    public UpdatePhases updatePhase { get { return m_UpdatePhases; } set { m_UpdatePhases = value; } }
    /// <summary>Gets or sets a value indicating whether [override selectable] Indicate to the substituter that the Selectables should be updated.</summary>
    /// <value><c>true</c> if [override selectable] is to be updated; otherwise, <c>false</c>.</value>
    public bool overrideSelectable { get { return m_OverrideSelectable; } set { m_OverrideSelectable = value; } }
    /// <summary>Gets or sets a value indicating whether [override image] Indicate to the substituter that the Image should be updated.</summary>
    /// <value><c>true</c> if [override image] is to be updated; otherwise, <c>false</c>.</value>
    public bool overrideImage { get { return m_OverrideImage; } set { m_OverrideImage = value; } }
    /// <summary>Gets or sets a value indicating whether [override swap interface] Indicate to the substituter that the Swap items should be updated.</summary>
    /// <value><c>true</c> if [override swap interface] is to be updated; otherwise, <c>false</c>.</value>
    public bool overrideSwapInterface { get { return m_OverrideSwapInterface; } set { m_OverrideSwapInterface = value; } }
    /// <summary>Gets or sets a value indicating whether [use simple buttons] Indicate to the substituter that the 3.5 uGui buttons should be updated.</summary>
    /// <value><c>true</c> if [use simple buttons] is to be updated; otherwise, <c>false</c>.</value>
    public bool useSimpleButtons { get { return m_UseSimpleButtons; } set { m_UseSimpleButtons = value; } }
    /// <summary>Gets or sets a value indicating whether [override sprite renderer] Indicate to the substitutor that the Sprite Renderer should be updated.</summary>
    /// <value><c>true</c> if [override sprite renderer] is to be updated; otherwise, <c>false</c>.</value>
    public bool overrideSpriteRenderer { get { return m_OverrideSpriteRenderer; } set { m_OverrideSpriteRenderer = value; } }
    /// <summary>Gets or sets a value indicating whether [override sprite sheet interface] Indicate to the substituter that the sprite sheet should be updated.</summary>
    /// <value><c>true</c> if [override sprite sheet interface] is to be updated; otherwise, <c>false</c>.</value>
    public bool overrideSpriteSheetInterface { get { return m_OverrideSpriteSheetInterface; } set { m_OverrideSpriteSheetInterface = value; } }
    /// <summary>Gets or sets the resource catalog to use to retrieve the resources from.</summary>
    /// <value>The resource catalog.</value>
    public ResourceCatalog resourceCatalog
    {
        get { return m_ResourceCatalog; }
        set {
            if (m_ResourceCatalog != value)
            {
                m_ResourceCatalog = value;
            }
        }
    }
    /// <summary>Cached accessor for an Image on the object</summary>
    /// <value>The image.</value>
    public Image image
    {
        get
        {
            if (m_Image == null)
                m_Image = GetComponent<Image>();
            return m_Image;
        }
    }
    /// <summary>Cached accessor for a Selectable on the object</summary>
    /// <value>The selectable.</value>
    public Selectable selectable
    {
        get
        {
            if (m_Selectable == null)
                m_Selectable = GetComponent<Selectable>();
            return m_Selectable;
        }
    }
    /// <summary>Cached accessor for a swap Interface on the object - will be null if there is no swap interface</summary>
    /// <value>The swap interface.</value>
    public ISpriteSwap swapInterface
    {
        get {
            // Stored as Component because GetComponent(Type) returns one; casting on each read
            // yields null when the component lacks the interface.
            if (m_SwapInterface == null)
                m_SwapInterface = GetComponent(typeof(ISpriteSwap));
            return m_SwapInterface as ISpriteSwap;
        }
    }
    /// <summary>Cached accessor for a SpriteRenderer on the object</summary>
    /// <value>The sprite renderer.</value>
    public SpriteRenderer spriteRenderer
    {
        get
        {
            if (m_SpriteRenderer == null)
                m_SpriteRenderer = GetComponent<SpriteRenderer>();
            return m_SpriteRenderer;
        }
    }
    /// <summary>Cached accessor for a sprite sheet interface on the object.</summary>
    /// <value>The sprite sheet interface.</value>
    public ISpriteSheet spriteSheetInterface
    {
        get
        {
            if (m_SpriteSheetInterface == null)
                m_SpriteSheetInterface = GetComponent(typeof(ISpriteSheet));
            return m_SpriteSheetInterface as ISpriteSheet;
        }
    }

    /// <summary>
    /// Determines whether this object has the required component to use the sprite substitutor
    /// </summary>
    public bool hasRequiredComponent
    {
        get {

            // True if any supported target is present; swap and sheet targets whose objects are
            // reported destroyed count as absent.
            if (image == null && selectable == null && (swapInterface == null || swapInterface.isObjectDestroyed) && spriteRenderer == null && (spriteSheetInterface == null || spriteSheetInterface.isObjectDestroyed))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Unity fires this Event on this script when the object is enabled
    /// </summary>
    protected virtual void OnEnable()
    {
        // Since OnEnable equals Awake|Start, any phase setting passes this check, so the update
        // also runs on every enable.
        if (( m_UpdatePhases & UpdatePhases.OnEnable) != 0)
        {
            UpdateAssets();
        }
    }

    /// <summary>Increments the pull key once for each time this item has it's key requested</summary>
    /// <param name="key">The pull key to increment</param>
    /// <param name="poll">The collection of poll requests</param>
    private void AddAndIncrementPollKey(string key, ref Dictionary<string, int> poll)
    {
        if (string.IsNullOrEmpty(key))
            return;

        if (!poll.ContainsKey(key))

            poll.Add(key, 1);
        else
            poll[key]++;
    }

    /// <summary>
    /// Removes this object from the list of substiturors
    /// </summary>
    protected virtual void OnDestory()
    {
        m_SpriteSubstituters.Remove(this);
    }

    /// <summary>
    /// Unity fires this event when the object is destroyed
    /// </summary>
    private void OnDestroy()
    {
        OnDestory();
    }

    /// <summary>
    /// Unity fires this event on each scritp when each object is loaded
    /// </summary>
    protected virtual void Awake()
    {
        // Registration happens before the update so RefreshAllAssets reaches this instance even
        // when Awake is not a selected phase.
        m_SpriteSubstituters.Add(this);
        if (( m_UpdatePhases & UpdatePhases.Awake) != 0)
        {
            UpdateAssets();
        }
    }

    /// <summary>
    /// Unity fires this event on each script after Awake and before the first frame
    /// </summary>
    protected virtual void Start()
    {
        if (( m_UpdatePhases & UpdatePhases.Start) != 0)
        {
            UpdateAssets();
        }
    }

    /// <summary>Refreshes all resources for all SpriteSubstituters.</summary>
    public static void RefreshAllAssets()
    {
        for (int i = 0; i < m_SpriteSubstituters.Count; i++)
        {
            m_SpriteSubstituters[i].UpdateAssets();
        }
    }

    /// <summary>Polls all used resources for all SpriteSubstituters. This collection is returned so that it can be published in the editor and pulled 'on demand'</summary>
    /// <returns>The collection of resource pull keys and counts</returns>
    public static Dictionary<string, int> PollUsedAssets()
    {
        Dictionary<string, int> poll = new Dictionary<string, int>();
        for (int i = 0; i < m_SpriteSubstituters.Count; i++)
        {
            m_SpriteSubstituters[i].PollAssets(ref poll);
        }
        return poll;
    }

    /// <summary>
    /// Refreshes the Sprite resources from the catalog, which allows internal references to the sprite to update to a new resource
    /// </summary>
    [ContextMenu("Update Assets")]
    public void UpdateAssets()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, which
        // skips stale entries in the static list.
        if (this == null)
            return;

        // Disabled or inactive objects are not updated; the OnEnable update refreshes them once
        // they are enabled again.
        if (resourceCatalog == null || !isActiveAndEnabled)
            return;

        if (m_OverrideSelectable && selectable != null && selectable.targetGraphic != null && selectable.targetGraphic is Image)
        {
            var image = selectable.targetGraphic as Image;
            if(image == null)
                return;
            // SpriteState is a struct, so the copy is edited and then assigned back to the
            // selectable.
            var spriteState = selectable.spriteState;

            image.sprite                    = GetSprite(selectableTargetName);
            spriteState.highlightedSprite   = GetSprite(selectableHighlightedName);
            spriteState.disabledSprite      = GetSprite(selectableDisabledName);
            spriteState.pressedSprite       = GetSprite(selectablePressedName);

            selectable.spriteState = spriteState;
            image.SetAllDirty();

            //hack to update image visually in inspector
            bool isEnabled = selectable.enabled;
            selectable.enabled = false;
            selectable.enabled = true;
            selectable.enabled = isEnabled;

        }

        if (m_OverrideImage && image != null)
        {

            if (selectable != null)
            {
                // When the Image is the selectable's target graphic, the selectable block has
                // already set its sprite, so it is not overwritten with imageName.
                if (selectable.targetGraphic != image)
                {
                    image.sprite = GetSprite(imageName);
                    image.SetAllDirty();
                    //hack to update image visually in inspector
                    image.enabled = !image.enabled;
                    image.enabled = !image.enabled;
                }
            }
            else
            {
                image.sprite = GetSprite(imageName);
                image.SetAllDirty();
                //hack to update image visually in inspector
                image.enabled = !image.enabled;
                image.enabled = !image.enabled;
            }
        }

        if (m_OverrideSpriteRenderer && spriteRenderer != null)
        {
            spriteRenderer.sprite = GetSprite(rendererName);
        }

        if (m_OverrideSwapInterface && swapInterface != null && !swapInterface.isObjectDestroyed && spriteSwapNames != null && spriteSwapNames.Length > 0)
        {
            // The sprites keep the order of the names; a name that fails to load leaves null at
            // its index rather than shortening the array.
            Sprite[] sprites = new Sprite[spriteSwapNames.Length];
            for (int i = 0; i < spriteSwapNames.Length; i++)
            {
                sprites[i] = GetSprite(spriteSwapNames[i]);
            }
            swapInterface.SetSprites(sprites);
        }
        
        if (m_OverrideSpriteSheetInterface && spriteSheetInterface != null && !spriteSheetInterface.isObjectDestroyed)
        {
            spriteSheetInterface.SetSpriteSheet(GetSpriteSheet(spriteSheetName));
        }
    }

    /// <summary>
    /// Polls the used sprites.
    /// </summary>
    /// <param name="poll">The polling.</param>
    private void PollAssets(ref Dictionary<string, int> poll)
    {
        if (this == null)
            return;


        // Every live substituter adds one count under its type name, so that key gives the number
        // of substituters polled.
        AddAndIncrementPollKey(typeof(SpriteSubstituter).Name, ref poll);
        if (resourceCatalog != null)
        {
            AddAndIncrementPollKey(resourceCatalog.catalogName, ref poll);
            // The name is checked to keep empty keys out; AddAndIncrementPollKey also ignores
            // empty keys.
            if (!string.IsNullOrEmpty(resourceCatalog.bundleName))
                AddAndIncrementPollKey(resourceCatalog.bundleName, ref poll);
        }
        
        if (m_OverrideImage)
            AddAndIncrementPollKey(imageName, ref poll);
        if (m_OverrideSpriteRenderer)
            AddAndIncrementPollKey(rendererName, ref poll);
        if (m_OverrideSpriteSheetInterface)
            AddAndIncrementPollKey(spriteSheetName, ref poll);
        if (m_OverrideSelectable)
        {
            AddAndIncrementPollKey(m_SelectablePressedName, ref poll);
            AddAndIncrementPollKey(m_SelectableTargetName, ref poll);
            // With simple buttons only the pressed and target names are counted, although
            // UpdateAssets still loads all four states.
            if (!useSimpleButtons)
            {
                AddAndIncrementPollKey(m_SelectableDisabledName, ref poll);
                AddAndIncrementPollKey(m_SelectableHighlightedName, ref poll);
            }
        }
        if (m_OverrideSwapInterface)
        {
            // A null swap array would throw here; UpdateAssets checks for null, this loop does
            // not.
            for (int i = 0; i < m_SpriteSwapNames.Length; i++)
            {
                AddAndIncrementPollKey(m_SpriteSwapNames[i], ref poll);
            }
        }
    }

    /// <summary>
    /// Retrieves the target sprite from the catalog
    /// </summary>
    protected virtual Sprite GetSprite(string assetName)
    {
        // Passing this as the requester lets the bundle loader associate the load with this
        // substituter.
        return resourceCatalog.InternalGetResource(assetName, this);
    }

    /// <summary>
    /// Retrieves the target sprite sheet from the catalog
    /// </summary>
    protected virtual Sprite[] GetSpriteSheet(string spriteSheetName)
    {
        return resourceCatalog.InternalGetSpriteSheet(spriteSheetName, this);
    }

    /// <summary>
    /// Not called in the shown code; the name is in the form used for SendMessage, which would
    /// refresh this substituter's sprites once a bundle arrives.
    /// </summary>
    void OnAssetBundleLoaded()
    {
        UpdateAssets();
    }
}
