/*
 * Keeps the audio manager's music and sfx volumes matched to the local player's boolean settings.
 * Start subscribes to the player manager's local-player change. Reset rebinds: it detaches from
 * the previous player and settings, attaches to the current player's reset event and the settings'
 * boolean changes, then pushes the current music and sfx values. A true setting gives full volume
 * (1) and false gives silence (0).
 */
using UnityEngine;
using Alvotia;
using Alvotia.Audio;


namespace Beldabex
{
    public class AudioSettingsHndlr : MonoBehaviour
    {

        private Player                      m_player = null;
        private Settings                    m_settings = null;
        

        // Use this for initialization.
        protected virtual void Start()
        {
            // If there is no player manager, nothing is subscribed and no volume is ever set by
            // this component.
            PlayerManager playerManager = Singleton<PlayerManager>.Instance;

            if(playerManager != null)
            {
                playerManager.LocalPlayerSetEvent += OnLocalPlayerSet;
                Reset();
            }
        }


        /// <summary>
        /// Unsubscribing from the old player and settings first means a replaced object can no
        /// longer call in. Without this, each rebind would add another handler. A player or
        /// settings object that is absent leaves the volumes unchanged.
        /// </summary>
        protected virtual void Reset()
        {
            if(m_player != null)
            {
                m_player.PlayerResetEvent -= OnPlayerReset;
                m_player = null; 
            }
            if(m_settings != null)
            {
                m_settings.BooleanChangedEvent -= OnBoolChanged;
                m_settings = null;
            }

            PlayerManager playerManager = Singleton<PlayerManager>.Instance;

            if(playerManager != null)
            {
                m_player = playerManager.LocalPlayer;
                if(m_player != null)
                {
                    m_player.PlayerResetEvent += OnPlayerReset;
                    m_settings = m_player.Settings;
                    
                    if(m_settings != null)
                    {
                        m_settings.BooleanChangedEvent += OnBoolChanged;

                        // The default of false means a setting that is missing mutes its channel.
                        OnSettingChanged("music", m_settings.GetBoolean("music", false));
                        OnSettingChanged("sfx", m_settings.GetBoolean("sfx", false));
                    }
                }
            }
        }

        protected void OnPlayerReset( Player player)
        {
            Reset();
        }

        protected void OnLocalPlayerSet(Player player)
        {
            Reset();
        }

        protected void OnBoolChanged(string id, bool isEnabled, Settings settings)
        {
            OnSettingChanged(id, isEnabled);
        }

        /// <summary>
        /// Any id other than "music" or "sfx" is ignored, so other boolean settings pass through
        /// without touching audio.
        /// </summary>
        protected void OnSettingChanged(string id, bool isEnabled)
        {
            if(id == "music")
            {
                float volume = (isEnabled == true ? 1.0f : 0.0f);
                Singleton<AudioManager>.Instance.SetMusicVolume(volume);
            }
            else if (id == "sfx")
            {
                float volume = (isEnabled == true ? 1.0f : 0.0f);
                Singleton<AudioManager>.Instance.SetSfxVolume(volume);
            }
        }
    }
}
