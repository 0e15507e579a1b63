/*
 * Shows a screenshot in a dialog and shares it either through the SocialManager, signing in first
 * when needed, or through the device's share sheet via NativeShare. Create loads the prefab from
 * Resources, pushes it through the DialogManager and returns null if the prefab is missing or
 * lacks this component. The caller then fills in two separate inputs: SetScreenShotImage supplies
 * the texture that the social path uploads, and screenshotFilePath supplies the file that the OS
 * path shares. After a social sign-in, the share is retried only if the saved user id did not
 * change during the sign-in.
 */
using Alvotia;
using Alvotia.Social;
using Alvotia.Utils;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class ShareImageDialog : BaseDialog
    {
        private const string k_dialogPrefabPath = "Prefabs/Beldabex/Dialogs/ShareImageDialog";

        [SerializeField]
        private bool m_closeAfterShare = false;

        [SerializeField]
        private Image m_screenShotImage = null;

        [SerializeField]
        [Tooltip("If specified, this image will be disabled when an screenshot is assigned.")]
        private Image m_backgroundImage = null;

        [Tooltip("If specified, this will be resized to match the aspect ratio of the screen.")]
        [SerializeField]
        private RectTransform m_screenshotContainer = null;

        [SerializeField]
        private InputField m_messageInputField = null;
        
        private string m_previousUser;

        public static ShareImageDialog Create(string prefabPath = k_dialogPrefabPath)
        {
            var prefab = Resources.Load(prefabPath) as GameObject;

            if (prefab == null)
            {
                Debug.LogError(string.Format("Failed to create ShareImageDialog from resource at {0} because no resource was found.", prefabPath));
                return null;
            }

            var dialogMgr = Singleton<DialogManager>.Instance;
            var retValue = dialogMgr.PushDialog(prefab);
            var shareImageDlg = retValue as ShareImageDialog;

            if (shareImageDlg == null)
            {
                Debug.LogError(string.Format("Failed to create ShareImageDialog from resource at {0} because the prefab is not of type ShareImageDialog.", prefabPath));
                // Close the instance that was just pushed, so a prefab of the wrong type does not
                // stay open with nothing driving it.
                retValue.Close();
                return null;
            }

            return shareImageDlg;
        }

        public Texture2D screenshot { get; private set; }

        public string screenshotFilePath { get; set; }
        
        protected override void Awake()
        {
            base.Awake();
            // Keep the screenshot hidden until SetScreenShotImage assigns a texture, and keep the
            // background showing in its place.
            m_screenShotImage.enabled = false;

            if (m_backgroundImage != null)
            {
                m_backgroundImage.enabled = true;
            }

            if (m_screenshotContainer != null)
            {
                // The container keeps its current height, and its width becomes that height times
                // the screen aspect. For example, a 1920x1080 screen and a height of 400 give a
                // width of about 711.1.
                var imageAspectRatio = (float)Screen.width / (float)Screen.height;
                m_screenshotContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_screenshotContainer.sizeDelta.y * imageAspectRatio);
            }
        }

        public void SetScreenShotImage(Texture2D texture)
        {
            screenshot = texture;
            // The sprite covers the whole texture and is pivoted at its centre. A null texture
            // clears the sprite, and the next line hides the image.
            m_screenShotImage.sprite = (texture != null) ? Sprite.Create(texture, new Rect(0.0f, 0.0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f)) : null;
            m_screenShotImage.enabled = (texture != null);

            if (m_backgroundImage != null)
            {
                // The background shows exactly when the screenshot image is hidden, so the two
                // always swap.
                m_backgroundImage.enabled = (texture == null);
            }
        }

        public string GetMessage()
        {
            return m_messageInputField != null ? m_messageInputField.text : string.Empty;
        }

        public void OnSocialClicked()
        {
            if(screenshot == null)
            {
                if(m_allowDebug)
                {
                    Debug.LogError("ShareImageDialog.OnSocialClicked() - No screenshot to share.");
                }

                return;
            }

            var socialMgr = Singleton<SocialManager>.Instance;

            // Return while a sign-in is running, so a second click does not start another LogIn.
            if (socialMgr.IsLoggingIn)
            {
                if (m_allowDebug)
                {
                    Debug.LogError("ShareImageDialog.OnSocialClicked() - Sign-in already in progress.");
                }

                return;
            }

            if (socialMgr.IsLoggedIn)
            {
                // The result callback closes the dialog on success when m_closeAfterShare is set,
                // and otherwise opens an Okay dialog. On failure it opens an Okay dialog that
                // shows result.Error.
                Singleton<SocialManager>.Instance.Share(screenshot, string.Empty, (result) =>
                {
                    if (result.Success)
                    {
                        if (m_closeAfterShare)
                        {
                            Close();
                        }
                        else
                        {
                            var errorDlg = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay);
                            errorDlg.Title = "Success";
                            errorDlg.SubTitle = string.Empty;
                            errorDlg.Description = "Your arrangement has been posted to your photos on facebook.";
                            // handleErrorDialogClosed does no more than remove this subscription
                            // when the popup is destroyed.
                            errorDlg.DialogDestroyedEvent += handleErrorDialogClosed;
                        }
                    }
                    else
                    {
                        if (m_allowDebug)
                        {
                            Debug.LogError("Failed to share image to SocialManager: " + (result.Error ?? string.Empty) +"\n" + (result.Data != null ? result.Data.ToString() : string.Empty));
                        }

                        var errorDlg = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay);
                        errorDlg.Title = "Failed to post";
                        errorDlg.SubTitle = string.Empty;
                        errorDlg.Description = result.Error;
                        errorDlg.DialogDestroyedEvent += handleErrorDialogClosed;
                    }
                });
            }
            else
            {
                // Record the user id before signing in, so handleLogInComplete can tell whether a
                // different account ended up signed in.
                m_previousUser = UserData.SavedUserId;
                Singleton<SocialManager>.Instance.LogIn(handleLogInComplete);
            }
        }

        private void handleLogInComplete(ISocialRequestResult logInResult)
        {
            if (m_allowDebug)
            {
                Debug.Log("ShareImageDialog - handleLogInComplete() reached with success = " + logInResult.Success);
            }

            // Re-enter OnSocialClicked only if sign-in succeeded for the same saved user. That
            // call checks the screenshot and sign-in state again before sharing. A failed sign-in,
            // or a switch to another account, leaves the share to a fresh click.
            if (logInResult.Success && m_previousUser == UserData.SavedUserId)
            {
                OnSocialClicked();
            }
        }

        private void handleErrorDialogClosed(IDialog dlg)
        {
            // This direct cast throws if any dialog other than a BeldabexGenericDialog was ever
            // subscribed to this handler.
            var errorDlg = (BeldabexGenericDialog)dlg;
            errorDlg.DialogDestroyedEvent -= handleErrorDialogClosed;
        }

        public void OnOtherClicked()
        {
            if (string.IsNullOrEmpty(screenshotFilePath))
            {
                if (m_allowDebug)
                {
                    Debug.LogError("Failed to share image to OS because screenshotFilePath is not specified.");
                }

                return;
            }

            // NativeShare receives only a path, so check that the file is really on disk before
            // handing it over.
            if(!File.Exists(screenshotFilePath))
            {
                if (m_allowDebug)
                {
                    Debug.LogError("Failed to share image to OS because the file was not found: " + screenshotFilePath);
                }

                return;
            }

            // The file is shared as "image/png", and its subject and body come from the loaded
            // SocialConfig.
            NativeShare.Share(BeldabexResources.SocialConfig.ShareBody, screenshotFilePath, string.Empty, BeldabexResources.SocialConfig.ShareSubject, "image/png", true, string.Empty);

            if (m_closeAfterShare)
            {
                Close();
            }
        }
    }
}
