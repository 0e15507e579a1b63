/*
 * Records a camera path as snapshots of the main camera's position and orthographic size, then
 * plays it back in a coroutine that eases the camera from each snapshot to the next.
 * AddCameraProperty appends the camera's current state to m_path, and the two clear methods trim
 * it. PlayCinematicPath needs the camera found in Awake and at least two snapshots. ToggleMenu
 * runs once as playback starts and once as it ends, so the view and the toggle flip out and back,
 * and the coroutine handle doubles as the playing flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Debugging;

/// <summary>
/// Cinematic menu.
/// </summary>
namespace Beldabex
{

    public class BeldabexCinematicMenu : Singleton<BeldabexCinematicMenu>
    {
        public bool IsPlaying
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled from Camera.main in Awake only when still unset; the path methods that need it
        /// return early while it is null.
        /// </summary>
        private Camera cam;

        /// <summary>
        /// Gets or sets the currently running coroutine.
        /// </summary>
        /// <value>The coroutine.</value>
        private Coroutine coroutine;

        /// <summary>
        /// The view.
        /// </summary>
        [SerializeField] private GameObject m_view;

        /// <summary>
        /// Toggle ID.
        /// </summary>
        [SerializeField] private string m_toggleId;

        /// <summary>
        /// The camera path.
        /// </summary>
        private List<CameraProperties> m_path = new List<CameraProperties>();

        [Header("Menues")]
        [SerializeField] private GameObject m_debugMenu;
        [SerializeField] private GameObject m_debugBtn;
        [SerializeField] private GameObject m_backBtn;


        /// <summary>
        /// The speed.
        /// </summary>
        [SerializeField] private float m_speed = 5f;
        /// <summary>
        /// Awake the specified Monobehaviour.
        /// </summary>
        void Awake()
        {
            if(cam == null)
            {
                cam = Camera.main;
            }
        }

        public void AddCameraProperty()
        {
            if (cam == null)
            {
                return;
            }
            // A snapshot holds only position and orthographic size, so rotation and other camera
            // settings are neither recorded nor played back.
            var property = new CameraProperties();
            property.position = cam.transform.position;
            property.orthigraphicSize = cam.orthographicSize;
            m_path.Add(property);
        }

        public void ClearLastCameraProperty()
        {
            if (cam == null)
            {
                return;
            }

            if(m_path.Count <= 0)
            {
                return;
            }

            // The last entry is the most recent AddCameraProperty, so this undoes one recording
            // step.
            var idx = m_path.Count - 1;
            var item = m_path[idx];
            m_path.Remove(item);
        }

        public void ClearAllCameraProperties()
        {
            m_path.Clear();
        }

        public void PlayCinematicPath()
        {
            if (cam == null)
            {
                return;
            }

            // Each segment runs from one snapshot to the next, so fewer than two snapshots leave
            // nothing to play.
            if (m_path == null || m_path.Count <= 1)
            {
                return;
            }

            // A non-null handle means playback is running, so further calls are ignored instead of
            // starting a second coroutine that would also move the camera.
            if (coroutine == null)
            {
                ToggleMenu();
                coroutine = StartCoroutine(Play_cr());
            }
            
        }

        /// <summary>
        /// Eases the camera along each segment in turn. The difference between the two snapshots is
        /// computed once per segment, and every frame the camera is set to start + difference *
        /// eased(pct). pct grows by Time.deltaTime * m_speed, so a segment lasts about 1 / m_speed
        /// seconds: with the default speed of 5, a three-snapshot path takes about 0.4 seconds.
        /// </summary>
        IEnumerator Play_cr()
        {
            var index = 0;
            var pct = 0f;
           
            var tweener = TweenerFactory.CreateTweener(Alvotia.TweenerType.EaseSineInOut);

            while (index < m_path.Count - 1)
            {

                var camDiff = new CameraProperties();
                camDiff.position = m_path[index + 1].position - m_path[index].position;
                camDiff.orthigraphicSize = m_path[index + 1].orthigraphicSize - m_path[index].orthigraphicSize;

                // The camera is placed before pct advances, so a segment's last frame uses a pct
                // at or below 1; the next segment then starts exactly on its own first snapshot.
                while (pct <= 1f)
                {
                    var val = tweener.ProcessRatio(pct);
                    cam.transform.position = m_path[index].position + camDiff.position * val;
                    cam.orthographicSize = m_path[index].orthigraphicSize + camDiff.orthigraphicSize * val;
                    yield return null;
                    pct += Time.deltaTime * m_speed;
                }

                index++;
                pct = 0f;
            }

            // Undoes the toggle made in PlayCinematicPath and frees the handle, so a later call
            // can play again.
            ToggleMenu();
            coroutine = null;
        }

        public void StopCinematicPath()
        {
            if(coroutine != null)
            {
                // Stopping here skips the handle reset at the end of Play_cr, so it is done here.
                // The menu is not toggled: Stop is on the view, which ToggleMenu has shown again.
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }

        /// <summary>
        /// Flips two independent switches: the view's active state and the toggle named by
        /// m_toggleId. Each call inverts both, so calls must come in pairs to restore the starting
        /// state.
        /// </summary>
        public void ToggleMenu()
        {
            if(m_view != null)
            {
                m_view.SetActive(!m_view.activeSelf);
            }
            
            if (ToggleObject.IsToggledOff(m_toggleId))
            {
                ToggleObject.ToggleOn(m_toggleId);
            }
            else
            {
                ToggleObject.ToggleOff(m_toggleId);
            }
        }

        /// <summary>
        /// Makes the given image and its child text fully transparent and asks the DebugMenu on
        /// m_debugMenu to close all its menus. Shop_Toggle is flipped only when no FlowerShopScene
        /// instance exists.
        /// </summary>
        public void HideDebugOptions(UnityEngine.UI.Image image)
        {
            // txt stays null for a null image, so the fade below runs only when both the image and
            // a child Text exist.
            var txt = image != null ? image.GetComponentInChildren<UnityEngine.UI.Text>() : null;


            if (image != null && txt != null)
            {
                var color = new Color(1f, 1f, 1f, 0f);
                image.color = color;

                color.r = txt.color.a;
                color.b = txt.color.b;
                color.g = txt.color.g;
                color.a = 0f;
                txt.color = color;
            }

            if (this.m_debugMenu != null)
            {
               
                var debug = this.m_debugMenu.GetComponent<DebugMenu>();
                if (debug != null)
                    debug.OnCloseAllMenus();
            }
            if (FlowerShopScene.Instance == null)
            {
                if (ToggleObject.IsToggledOff("Shop_Toggle"))
                {
                    ToggleObject.ToggleOn("Shop_Toggle");
                }
                else
                {
                    ToggleObject.ToggleOff("Shop_Toggle");
                }
            }
        }

    }
}
