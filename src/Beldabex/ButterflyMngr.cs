/*
 * Unity component that holds no state; its Start and Update callbacks have empty bodies.
 */
using UnityEngine;

namespace Beldabex
{
    public class ButterflyMngr : MonoBehaviour
    {
        private void Start() { }
    	private void Update() { }
    }
}
