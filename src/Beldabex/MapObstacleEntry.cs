/*
 * Catalog entry for an obstacle that adds the tag of its removal tool, which starts at -1.
 */
namespace Beldabex
{
    public class MapObstacleEntry : MapEntityEntry
    {
        public MapObstacleEntry(string id) : base(id)
        {
            RemovalToolTag = -1;
        }

        public int RemovalToolTag { get; set; }
    }
}
