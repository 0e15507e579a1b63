using UnityEngine;

/// <summary>
/// Supports reporting when the object that's un safely constructed has been broken. It refernces the unity config of the object. We have
/// objects that are constructed in two ways -- In the Editor and in Prefabs. When we construct these object with editor only 
/// code (runInEditorMode = true) the interface as a MonoBehaviour, because of that we also need to pass in the unity logic that can
/// tell us if the object has been destoryed.
/// </summary>
public interface IUnityInterface
{
    /// <summary>
    /// Indiciates a Unity reference has been destoryed.
    /// </summary>
    bool isObjectDestroyed
    {
        // Lets non-MonoBehaviour holders report destruction, which a plain null check cannot show
        // for Unity objects.
        get;
    }
}


/// <summary>
/// Used to allow MAR to report to the client that it can no longer use the element because a MAR system reload occurred. During this 
/// process MAR will use yield returns to timeshare the enumeration to help with performance hitches, during this time the assets can
/// be removed and changed, and if the client attempts to use a removed one it will result in a null pointer. Implemented in both 
/// isolation and embedded in the ISpriteSwap interface.
/// </summary>
public interface ISpriteDereferencer : IUnityInterface
{
    /// <summary>
    /// Called when SpriteSubstituter can no guarantee the client can recover the sprites into state that will work after a MAR re-enumeration and
    /// asset refresh. It indicates that the sprites will become invalid until a set has been called(ISpriteSheet) or sprites(ISpriteSwap)
    /// has been explictly called again. 
    /// </summary>
    void DereferenceSprites();
}


/// <summary>
/// Object that supports the use of Sprite Sheets. Has a unique trait that will load multiple assets under one name.
/// </summary>
public interface ISpriteSheet : ISpriteDereferencer
{
    /// <summary>
    /// Supplies the result of the catalog substitution.
    /// </summary>
    /// <param name="sprites"></param>
    void SetSpriteSheet(Sprite[] sprites);

    /// <summary>
    /// Called so that this object can be properly filled in during editor operations. This should return
    /// the string form of the enumeration for the CatalogKey.
    /// </summary>
    string GetSpriteSheetName();
}

/// <summary>
/// Support Spire Swapping to be used in MAR(Multi-Asset Resource) system. Intented to work with catalogs, though in isolation if 
/// needed.
/// </summary>
public interface ISpriteSwap : ISpriteDereferencer
{
    /// <summary>
    /// Supplies the result of the catalog substitution.
    /// </summary>
    /// <param name="sprites">Sprite Substituter</param>
    void SetSprites(Sprite[] sprites);

    /// <summary>
    /// Called so that this object can be properly filled in during editor operations. This should return
    /// the string form of the enumeration for the CatalogKey.
    /// </summary>
    string[] GetSpritesNames();
}
