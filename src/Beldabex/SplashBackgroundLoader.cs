/*
 * Builds the splash screen for the device's resolution class. Awake picks the ultra-definition
 * prefabs or the HD ones, instantiates a background and a loading bar under their roots, and
 * points the SimpleLoadingView at the first Slider found in the new loading bar. ScaleImage is a
 * separate helper that works out a uniform fit scale.
 */
using Alvotia;
using Alvotia.ResourceManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class SplashBackgroundLoader : MonoBehaviour
    {
        [SerializeField]
        private SimpleLoadingView m_loadingView = null;
        [SerializeField]
        private RectTransform m_backgroundRoot = null;
        [SerializeField]
        private RectTransform m_loadingBarRoot = null;
        [SerializeField]
        private GameObject m_backgroundHD = null;
        [SerializeField]
        private GameObject m_backgroundUD = null;
        [SerializeField]
        private GameObject m_loadingBarHD = null;
        [SerializeField]
        private GameObject m_loadingBarUD = null;

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        void Awake()
		{
            GameObject loadingSpriteObj = null;

            // Only UltraDefinition selects the UD prefabs. Every other level falls through to the
            // HD set.
            ResolutionLevel resolutionLevel = ResolutionIdentifier.GetResolution();

            // Anything below ultra definition uses the HD objects.
            if (resolutionLevel != ResolutionLevel.UltraDefinition)
			{
				CreateSplashScreenObject(m_backgroundHD, m_backgroundRoot);
				loadingSpriteObj = CreateSplashScreenObject(m_loadingBarHD, m_loadingBarRoot);
				if(m_loadingView != null && loadingSpriteObj != null)
				{
					// GetComponentInChildren returns null when the prefab has no Slider, and the
					// view then gets a null bar.
					m_loadingView.m_loadingBar = loadingSpriteObj.GetComponentInChildren<Slider>();
				}
			}
            else
			{
                CreateSplashScreenObject(m_backgroundUD, m_backgroundRoot);
                loadingSpriteObj = CreateSplashScreenObject(m_loadingBarUD, m_loadingBarRoot);
                if (m_loadingView != null && loadingSpriteObj != null)
                {
                    m_loadingView.m_loadingBar = loadingSpriteObj.GetComponentInChildren<Slider>();
                }
            }
		}

		/// <summary>
		/// Returns null when either the prefab or the parent is missing, so the caller's null check
		/// skips hooking up the loading bar.
		/// </summary>
		private GameObject CreateSplashScreenObject(GameObject prefab, RectTransform parent)
		{
            if(prefab == null || parent == null)
            {
                return null;
            }

            // Instantiate the prefab and parent it appropriate to this instance.
            var go = Instantiate(prefab);
            // The cast assumes the prefab's root has a RectTransform. Without one, the next line
            // throws on the null reference.
            var rectTransformObj = go.transform as RectTransform;
            rectTransformObj.SetParent(parent as Transform);
            // Reset the local position after parenting, so the object sits at its parent's pivot
            // whatever world position it was created at.
            rectTransformObj.localPosition = Vector3.zero;

            // Size the object accordingly.
            parent.CopyTo(rectTransformObj);

            // Return the object.
            return go;
		}

        /// <summary>
        /// Returns a uniform scale that fits the child's largest side into the parent's smallest
        /// side. For example, a parent of 800x600 and a child of 1200x900 give 600/1200, which is
        /// (0.5, 0.5, 1).
        /// </summary>
        public Vector3 ScaleImage(RectTransform parent, RectTransform child)
        {
            float scaleFactor = 1.0f;

            if(parent != null && child != null)
            {
                var parentDim = parent.sizeDelta;
                var parentDimMin = Mathf.Min(parentDim.x, parentDim.y);

                var childDim = child.sizeDelta;
                var childDimMax = Mathf.Max(childDim.x, childDim.y);

                // A zero or negative size on either side would give a zero, infinite or negative
                // factor, so those cases keep a scale of 1.
                if (parentDimMin > 0.0f && childDimMax > 0.0f)
                {
                    scaleFactor = parentDimMin / childDimMax;
                }
                else
                {
                    scaleFactor = 1.0f;
                }
            }

            return new Vector3(scaleFactor, scaleFactor, 1.0f);
        }
	}
}
