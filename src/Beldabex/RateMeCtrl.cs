/*
 * RateMeConfigs parses JSON into store addresses keyed by id, a list of prompt levels and a repeat
 * interval, and ShowPrompt decides from these whether to prompt at a given player level.
 * RateMeCtrl pushes the rate-me dialog and listens for its button result. It records the choice in
 * the player's settings, opens the store page on confirm, and raises DialogClosedEvent. Show must
 * run before a response arrives, since the response handlers use the player it stores.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Alvotia;

namespace Beldabex
{
    public class RateMeConfigs
    {
        private const string k_id                   = "id";
        private const string k_path                 = "path";
        private const string k_address              = "address";
        private const string k_prompt               = "prompt";
        private const string k_promptLoop           = "prompt_loop";

        private readonly Dictionary<string, string> m_address;
        private List<int> m_promptLevels;
        private int m_promptLoop;

        public RateMeConfigs()
        {
            m_address = new Dictionary<string, string>();
            m_promptLevels = new List<int>();
            m_promptLoop = 0;
        }

        public Dictionary<string, string> Address { get { return m_address; } }
        public IList<int> PromptLevels { get { return m_promptLevels.AsReadOnly(); } }
        public int PromptLoop { get { return m_promptLoop; } }

        public bool ShowPrompt(int playerLevel)
        {
            // Takes the highest prompt level, or 0 when the list is empty.
            int nearestLevel = 0;
            for (int i = 0; i < m_promptLevels.Count; i++)
            {
                nearestLevel = Mathf.Max(nearestLevel, m_promptLevels[i]);
            }

            // With levels [3, 7] and loop 5: level 7 or 3 prompts, 5 does not, 12 does (12 − 7 =
            // 5, divisible), 10 does not. With no levels and loop 0, only level 0 prompts.
            if (playerLevel == nearestLevel)
            {
                return true;
            }
            else if (playerLevel < nearestLevel)
            {
                return m_promptLevels.Contains(playerLevel);
            }
            else if (m_promptLoop > 0)
            {
                int diffFromBase = playerLevel - nearestLevel;
                return (diffFromBase % m_promptLoop == 0);
            }
            return false;
        }

        /// <summary>
        /// Entries are appended, so calling this twice adds prompt levels again, and Dictionary.Add
        /// throws on a repeated address id.
        /// </summary>
        public void LoadConfigs(string json)
        {
            var data = JSON.Parse(json);
            if (data != null)
            {
                List<string> keys = new List<string>(data.Keys);
                if (keys.Contains(k_address))
                {
                    var addresses = data[k_address];
                    int count = addresses.Count;
                    for (int i = 0; i < count; i++)
                    {
                        m_address.Add(addresses[i][k_id], addresses[i][k_path]);
                    }
                }

                if(keys.Contains(k_prompt))
                {
                    var promptLevels = data[k_prompt];
                    int count = promptLevels.Count;
                    for(int i = 0; i < count; i++)
                    {
                        m_promptLevels.Add(promptLevels[i].AsInt);
                    }
                }

                // A missing prompt_loop gives 0, which disables prompting above the highest listed
                // level.
                m_promptLoop = keys.Contains(k_promptLoop) ? data[k_promptLoop].AsInt : 0;
            }
        }
    }

    public class RateMeCtrl
    {
        private const string k_ios = "ios";
        private const string k_android = "android";
        private const string k_dialogFilePath = "Prefabs/Beldabex/Dialogs/RateMeDlg";

        private const string k_rateMe = "rate_me";
        private const string k_rateMeInc = "rate_me_increment";
        private const string k_targetDisplayLevel = "target_display_level";

        /// <summary>
        /// These values are stored as ints under the rate_me flag.
        /// </summary>
        public enum RateMeState
        {
            RateMeLater = 0,
            RateMeNever,
            Rated
        }

        public delegate void DialogCtrlEventInfo();
        public event DialogCtrlEventInfo DialogClosedEvent;

        private RateMeView m_view;
        private Player m_player;

        /// <summary>
        /// The finalizer runs only when the garbage collector collects this object, so a close
        /// event for a dialog that was never answered fires at an unpredictable time.
        /// </summary>
        ~RateMeCtrl()
        {
            if (m_view != null)
            {
                m_view.DialogButtonEvent -= OnDialogResponce;
                if (DialogClosedEvent != null) { DialogClosedEvent(); }
            }
        }

        public void Show(bool showLaterOption)
        {
            m_player = PlayerManager.Instance.LocalPlayer;
            
            m_view = DialogManager.Instance.PushDialog(Resources.Load(k_dialogFilePath) as GameObject, "rate_me_dialog", false, "default_layer") as RateMeView;
            m_view.DialogButtonEvent += OnDialogResponce;
            m_view.LaterOptionActive = showLaterOption;
        }

        void OnDialogResponce(DialogResult result)
        {
            switch (result)
            {
                case DialogResult.Confirm:
                    RateMeNow();
                    break;
                case DialogResult.Cancel:
                    RateMeNever();
                    break;
                case DialogResult.Retain:
                    RateMeLater();
                    break;
                // Any other result returns early, leaving the subscription in place and raising no
                // close event.
                default:
                    return;
            }

            // Unsubscribing and dropping the view here keeps the finalizer from raising a second
            // close event.
            if (m_view != null)
            {
                m_view.DialogButtonEvent -= OnDialogResponce;
                m_view = null;
            }
            if (DialogClosedEvent != null) { DialogClosedEvent(); }
        }

        void RateMeNow()
        {
            m_player.Settings.SetFlag(k_rateMe, (int)RateMeState.Rated);
            GoToRateMeSite();
        }

        void RateMeNever()
        {
            m_player.Settings.SetFlag(k_rateMe, (int)RateMeState.RateMeNever);
        }

        void RateMeLater()
        {
            m_player.Settings.SetFlag(k_rateMe, (int)RateMeState.RateMeLater);

            //set the display level
            int targetDisplayLevel = m_player.Experience.Level + (int)m_player.Settings.GetNumber(k_targetDisplayLevel, 0);
            m_player.Settings.SetNumber(k_targetDisplayLevel, targetDisplayLevel);

            int targetLevel = (int)m_player.Settings.GetNumber(k_rateMe, 0);
            //when the player's xp is higer than the target level, there is the increment double check
            if(m_player.Experience.Level >= targetLevel)
            {
                //target level equels current xp + increment at the time of decition
                targetLevel = m_player.Experience.Level + (int)m_player.Settings.GetNumber(k_rateMeInc, 0);
                m_player.Settings.SetNumber(k_rateMe, targetLevel);
            }
        }

        void GoToRateMeSite()
        {
            string path = string.Empty;
            //Get the path from the configs. If it's empty or null for any reason, then 
            //this asume old configs or configs are empty, so used hard coded value.
            if (BeldabexResources.RateMeConfigs.Address != null && BeldabexResources.RateMeConfigs.Address.Count > 0)
            {
                // Reads the platform's entry; a missing key leaves the path empty and nothing opens.
                string platformKey = (Application.platform == RuntimePlatform.IPhonePlayer) ? k_ios : k_android;
                // TryGetValue leaves the path null when the platform key is absent, so the check
                // below opens nothing.
                BeldabexResources.RateMeConfigs.Address.TryGetValue(platformKey, out path);
            }
            else
            {
                // The built-in store page is used on every platform when the configs list no
                // addresses.
                path = "https://play.google.com/store/apps/details?id=com.example.android.gardenguru";
            }
            if (!string.IsNullOrEmpty(path)) { Application.OpenURL(path); }
        }
    }
}
