namespace Core.Plugins.ResorceHolder
{
    /// <summary>
    /// Foliage variants, as path indices of the flower path catalog: LightGreen is its Foliage
    /// path (FlowerPathCatalog.FlowerResourceType.Foliage).
    /// </summary>
    public enum FoliageEnum
    {
        LightGreen = (int)Beldabex.FlowerPathCatalog.FlowerResourceType.Foliage
    }
}
