/*
 * Declares three inspector-serialized arrays of base, flower and gift IDs with defaults; the class
 * defines no behaviour that reads them.
 */
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
 public class FlowerShopTest : MonoBehaviour
 {
     [SerializeField]
     private string[] baseIDs = { "simple_vase", "glass_bowl", "greek_vase" };
     [SerializeField]
     private string[] flowerIDs = { "lilac", "lily", "rose" };
     [SerializeField]
     private string[] giftIDs = { "", "card", "teddy" };
 }
}
