/*
 * Plain data pair of a flower ID and an integer ratio, kept in lists by ToolEntry.
 */
using UnityEngine;

namespace Beldabex
{
    public class SpliceData
    {
        public string m_flowerID;
        public int m_ratio;
    }
}
