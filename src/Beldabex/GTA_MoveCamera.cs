/*
 * Tutorial action that moves the main cinematic camera to an x, y position over a given time and
 * speed, optionally with a zoom. m_zoom is null after the four-argument constructor, which selects
 * the MoveTo overload without zoom. The five-argument constructor always sets it.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_MoveCamera : ITutorialAction
    {
        private readonly float m_x;
        private readonly float m_y;
        private readonly float? m_zoom;
        private readonly float m_time;
        private readonly float m_speed;

        private GTA_MoveCamera() { }

        public GTA_MoveCamera(float x, float y, float time, float speed)
        {
            m_x = x;
            m_y = y;
            m_zoom = null;
            m_time = time;
            m_speed = speed;
        }

        public GTA_MoveCamera(float x, float y, float zoom, float time, float speed)
        {
            m_x = x;
            m_y = y;
            m_zoom = zoom;
            m_time = time;
            m_speed = speed;
        }

        public void Invoke()
        {
            // Without a main cinematic camera the action does nothing.
            if (CinematicCameraController.Main != null)
            {
                if (m_zoom.HasValue)
                {
                    CinematicCameraController.Main.MoveTo(m_x, m_y, m_zoom.GetValueOrDefault(), m_time, m_speed);
                }
                else
                {
                    CinematicCameraController.Main.MoveTo(m_x, m_y, m_time, m_speed);
                }
            }
        }
    }
}
