/*
 * Wires a Button on this object or its children to reset the local player's order board and then
 * save the player. Outside debug builds, Awake destroys the whole GameObject, so the button never
 * appears there.
 */
using UnityEngine;
using Alvotia;
using UnityEngine.UI;
using Alvotia.Parsing;
using Beldabex;

namespace Beldabex
{
    public class BeldabexDebugResetOrdersButton : MonoBehaviour
    {
        private Button button;

        void Awake()
        {
            if(Debug.isDebugBuild)
            {
                button = GetComponentInChildren<Button>();

                button.onClick.AddListener(ResetOrders);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void ResetOrders()
        {
            Singleton<PlayerManager>.Instance.LocalPlayer.OrderBoard.ResetOrders();
            SaveChanges();
        }

        protected void SaveChanges()
        {
            Singleton<PlayerManager>.Instance.LocalPlayer.Save();
        }
    }
}
