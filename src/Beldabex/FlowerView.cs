/*
 * Receives growth percentage updates for a flower but does nothing with them.
 */
namespace Beldabex
{
    using UnityEngine;
 
    public class FlowerView : MonoBehaviour 
    {
        public void GrowthChanged(float percentage)
        {
        }
    }
}
