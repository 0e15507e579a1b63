namespace Core.Plugins.ResorceHolder
{
    /// <summary>
    /// Overworld flower looks by unlock rank, as path indices of the flower path catalog: Rookie is
    /// its OverWorld path (FlowerPathCatalog.FlowerResourceType.OverWorld).
    /// </summary>
    public enum FlowerUnlockRankEnum
    {
        Rookie = (int)Beldabex.FlowerPathCatalog.FlowerResourceType.OverWorld
    }
}
