/*
 * At Start, sets each listed object active when running in the editor and inactive in a player
 * build, skipping null entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia
{
    public class DisableInPlayer : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> m_objects = new List<GameObject>();

        // Use this for initialization
        void Start()
        {
            foreach (GameObject obj in m_objects)
            {
                if (obj != null)
                {
                    obj.SetActive(Application.isEditor);
                }
            }
        }
    }
}
