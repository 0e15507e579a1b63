/*
 * Groups scene objects under a shared string ID so that one static call can hide or show all of
 * them at once. Each instance adds itself to a static ID-to-list map in Awake and removes itself
 * in OnDestroy. ToggleOff and ToggleOn record the ID's state in a static list, then set the
 * GameObject of every registered object active or inactive. Objects enabled while their ID is off
 * switch themselves back off. This state is static and shared by all instances.
 */
namespace Alvotia {
    using System.Collections.Generic;
    using UnityEngine;

    public class ToggleObject : MonoBehaviour {
        [SerializeField]
        private string m_toggleId;

        /// <summary>
        /// The toggle ID.
        /// </summary>
        public string ToggleId {
            get {
                return m_toggleId;
            }
        }

        /// <summary>
        /// Keys are toggle IDs and values are the live instances. An ID's list is only emptied when
        /// its objects are destroyed; the entry itself is never removed.
        /// </summary>
        private static Dictionary<string, List<ToggleObject>> ToggleIds = new Dictionary<string, List<ToggleObject>>();
        /// <summary>
        /// One shared empty list, handed out read-only for unknown IDs, so no list is allocated per
        /// miss.
        /// </summary>
        private static List<ToggleObject> EmptyList = new List<ToggleObject>();
        /// <summary>
        /// IDs that are currently off. The guard in ToggleOff keeps each ID in here at most once.
        /// </summary>
        private static List<string> ToggledOff = new List<string>();

        private static void Register(ToggleObject toggleObject) {
            if (!ToggleIds.ContainsKey(toggleObject.m_toggleId)) {
                ToggleIds.Add(toggleObject.m_toggleId, new List<ToggleObject>());
            }
            ToggleIds[toggleObject.m_toggleId].Add(toggleObject);
        }

        private static void Deregister(ToggleObject toggleObject) {
            if (ToggleIds.ContainsKey(toggleObject.m_toggleId)) {
                ToggleIds[toggleObject.m_toggleId].Remove(toggleObject);
            }
        }

        public static IList<ToggleObject> GetToggleObjects(string toggleId) {
            if (!ToggleIds.ContainsKey(toggleId)) {
                return EmptyList.AsReadOnly();
            }
            return ToggleIds[toggleId].AsReadOnly();
        }

        /// <summary>
        /// Wakes up the component.
        /// </summary>
        private void Awake() {
            Register(this);
        }

        /// <summary>
        /// Enables the component.
        /// </summary>
        private void OnEnable() {
            // Covers objects that become enabled after their ID was switched off, so they do not
            // reappear.
            if (IsToggledOff(m_toggleId)) {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Destructs the component.
        /// </summary>
        private void OnDestroy() {
            Deregister(this);
        }

        public static bool IsToggledOff(string toggleId) {
            return ToggledOff.Contains(toggleId);
        }

        public static void ToggleOff(string toggleId) {
            if (IsToggledOff(toggleId)) {
                return;
            }
            ToggledOff.Add(toggleId);
            // SetActive(false) runs OnDisable, not OnDestroy, so the registry list is not changed
            // while this loop walks it.
            foreach (ToggleObject toggleObject in GetToggleObjects(toggleId)) {
                toggleObject.gameObject.SetActive(false);
            }
        }

        public static void ToggleOn(string toggleId) {
            if (!IsToggledOff(toggleId)) {
                return;
            }
            ToggledOff.Remove(toggleId);
            foreach (ToggleObject toggleObject in GetToggleObjects(toggleId)) {
                toggleObject.gameObject.SetActive(true);
            }
        }

        public static void ToggleAllOn() {
            // Each pass takes the last entry, and ToggleOn removes it, so the list shrinks by one
            // per pass. For example, ["a","b"] gives ToggleOn("b") and then ToggleOn("a").
            while (ToggledOff.Count > 0) {
                int lastIndex = ToggledOff.Count - 1;
                ToggleOn(ToggledOff[lastIndex]);
            }
        }
    }
}
