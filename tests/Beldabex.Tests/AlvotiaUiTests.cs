/*
 * Exercises the dialog manager, the resource inventory and the notification manager inside a
 * frame-stepped engine. The helpers build the dialog canvas and the notification bar in code. Each
 * hierarchy is assembled while its root is inactive, and private serialized fields are filled
 * through Serialized.Set. The root is then activated and one frame is run, so components finish
 * Start before a test pushes anything. Tests then call handlers directly (OnOkSelected, OnExit,
 * OnNotificationSelected) and step PlayerLoop frames, checking event logs, active flags and
 * destroyed objects.
 */
using System.Collections.Generic;
using Alvotia;
using Alvotia.Animation;
using Alvotia.Notifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// Deriving from EngineTest gives each test a reset player loop and its own persistent data
    /// folder.
    /// </summary>
    public class AlvotiaUiTests : EngineTest
    {
        //
        // Dialogs
        //
        private GameObject m_overlay;

        /// <summary>The dialog canvas as a scene holds it: the manager, the object layer with its
        /// active and inactive areas, and the default layer, which register themselves on Start.</summary>
        private DialogManager CreateDialogCanvas()
        {
            // The canvas stays inactive until every child and field is wired, so no Awake or Start
            // runs on a half-built hierarchy.
            GameObject canvas = new GameObject("DialogCanvas", typeof(RectTransform));
            canvas.SetActive(false);
            // The overlay is kept in a field so tests can check that the manager turns it on while
            // any dialog is stacked and off once the count is zero.
            m_overlay = new GameObject("Overlay", typeof(RectTransform));
            m_overlay.transform.SetParent(canvas.transform);
            m_overlay.SetActive(false);
            // Serialized.Set hands back the component it was given, so the manager can be taken
            // from the same call.
            DialogManager manager = Serialized.Set(canvas.AddComponent<DialogManager>(), "m_overlay", m_overlay);

            GameObject objects = new GameObject("ObjectLayer", typeof(RectTransform));
            objects.transform.SetParent(canvas.transform);
            // Active and Inactive are handed to the object layer; in the stack test the covered
            // dialog goes inactive while the top one stays active.
            GameObject active = new GameObject("Active", typeof(RectTransform));
            active.transform.SetParent(objects.transform);
            GameObject inactive = new GameObject("Inactive", typeof(RectTransform));
            inactive.transform.SetParent(objects.transform);
            DialogObjectLayer objectLayer = objects.AddComponent<DialogObjectLayer>();
            Serialized.Set(objectLayer, "m_layerID", DialogManager.OBJECT_LAYER);
            Serialized.Set(objectLayer, "m_activeLayer", active.transform);
            Serialized.Set(objectLayer, "m_inactiveLayer", inactive.transform);

            GameObject dialogs = new GameObject("DefaultLayer", typeof(RectTransform));
            dialogs.transform.SetParent(canvas.transform);
            // Only OBJECT_LAYER and DEFAULT_LAYER are registered here; the layer test relies on
            // STORE_FRONT_LAYER having no layer.
            Serialized.Set(dialogs.AddComponent<DialogLayer>(), "m_layerID", DialogManager.DEFAULT_LAYER);

            // One frame after activation lets the layers run Start and register with the manager
            // before any push.
            canvas.SetActive(true);
            PlayerLoop.RunFrame();
            return manager;
        }

        /// <summary>A generic dialog prefab: the dialog with its title text and Ok button.</summary>
        private static GameObject CreateDialogPrefab(string title)
        {
            // The prefab is kept inactive so the template itself never runs GenericDialog's Awake
            // or Start; it only serves as the source for PushDialog.
            GameObject prefab = new GameObject(title, typeof(RectTransform));
            prefab.SetActive(false);
            GameObject titleObject = new GameObject("Title", typeof(RectTransform));
            titleObject.transform.SetParent(prefab.transform);
            Text titleText = titleObject.AddComponent<Text>();
            titleText.text = title;
            GameObject ok = new GameObject("OkBtn", typeof(RectTransform));
            ok.transform.SetParent(prefab.transform);
            GenericDialog dialog = prefab.AddComponent<GenericDialog>();
            // The title Text and the Ok Button are private serialized fields, set by name because
            // the dialog exposes no setter for them.
            Serialized.Set(dialog, "m_titleTxt", titleText);
            Serialized.Set(dialog, "m_okBtn", ok.AddComponent<Button>());
            return prefab;
        }

        [Fact]
        public void DialogStackShowsTheTopDialogAndTheOneBelowWhenTheTopCloses()
        {
            DialogManager manager = CreateDialogCanvas();
            List<string> log = new List<string>();
            // Every event appends to one log, so the final assertion checks both which events
            // fired and their order.
            manager.DialogShownEvent += d => log.Add("shown " + d.ID);
            manager.DialogClosedEvent += d => log.Add("closed " + d.ID);
            manager.DialogsClearedEvent += (count, total, active, inactive) => log.Add("cleared " + count);

            GenericDialog first = (GenericDialog)manager.PushDialog(CreateDialogPrefab("Welcome"), "welcome");
            GenericDialog second = (GenericDialog)manager.PushDialog(CreateDialogPrefab("Level up"), "level_up");

            // With two dialogs stacked only the top is active; the one below is deactivated, not
            // destroyed.
            Assert.True(second.gameObject.activeSelf);
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal("Level up", second.Title);
            Assert.Same(second, manager.ActiveDialog);
            Assert.True(m_overlay.activeSelf);

            // OnOkSelected closes the top dialog at once: the one below becomes active again and
            // the count drops from 2 to 1 without a frame being run.
            second.OnOkSelected();
            Assert.True(first.gameObject.activeSelf);
            Assert.Same(first, manager.ActiveDialog);
            Assert.Equal(1, manager.DialogCount);

            first.Close();
            // A frame is run after the last close so the destroyed dialogs are gone before the
            // null checks.
            PlayerLoop.RunFrame();

            // The cleared event, with count 0, comes before the closed event of the last dialog,
            // and this order is what the log pins down.
            Assert.Equal(new[] { "shown welcome", "shown level_up", "closed level_up", "cleared 0", "closed welcome" }, log);
            Assert.Equal(0, manager.DialogCount);
            Assert.False(m_overlay.activeSelf);
            // Unity's overloaded == reports destroyed objects as null, so this confirms both
            // dialogs were destroyed.
            Assert.True(first == null && second == null);
        }

        [Fact]
        public void DialogsNeedARegisteredLayerAndMandatoryOnesIgnoreTheBackButton()
        {
            DialogManager manager = CreateDialogCanvas();
            GameObject prefab = CreateDialogPrefab("Rate us");

            // STORE_FRONT_LAYER has no registered layer here, so the push returns null and nothing
            // is stacked.
            Assert.Null(manager.PushDialog(prefab, "rate", false, DialogManager.STORE_FRONT_LAYER));
            Assert.Equal(0, manager.DialogCount);

            // The third argument marks the dialog mandatory; CloseActiveDialog, the back-button
            // path, then leaves it on the stack.
            IDialog terms = manager.PushDialog(prefab, "terms", true);
            manager.CloseActiveDialog();
            Assert.Equal(1, manager.DialogCount);
            Assert.True(terms.GameObject.activeSelf);

            // A non-mandatory dialog pushed over the mandatory one closes normally, and the
            // mandatory one becomes active again.
            IDialog news = manager.PushDialog(prefab, "news");
            Assert.True(manager.DialogOnStack("news"));
            manager.CloseActiveDialog();
            Assert.False(manager.DialogOnStack("news"));
            Assert.Same(terms, manager.ActiveDialog);
            Assert.True(terms.GameObject.activeSelf);
        }

        [Fact]
        public void ClearingDialogsDestroysThemOneAFrame()
        {
            DialogManager manager = CreateDialogCanvas();
            GameObject prefab = CreateDialogPrefab("Offer");
            // Both dialogs come from the same prefab; only the IDs "a" and "b" tell them apart in
            // the closed log.
            IDialog a = manager.PushDialog(prefab, "a");
            IDialog b = manager.PushDialog(prefab, "b");
            List<string> closed = new List<string>();
            manager.DialogClosedEvent += d => closed.Add(d.ID);
            manager.DialogsClearedEvent += (count, total, active, inactive) => closed.Add("cleared " + count);

            manager.ClearDialogs();

            // ClearDialogs does not empty the stack at once; up to ten frames are allowed for the
            // count to reach zero.
            Assert.True(PlayerLoop.RunUntil(() => manager.DialogCount == 0, 10));
            // Closed events come in push order, a then b, followed by a single cleared event with
            // count 0.
            Assert.Equal(new[] { "a", "b", "cleared 0" }, closed);
            Assert.True(a.GameObject == null && b.GameObject == null);
            Assert.Null(manager.ActiveDialog);
            Assert.False(m_overlay.activeSelf);
        }

        //
        // Resources
        //
        [Fact]
        public void AResourceGotParentedIsACopyAndTheCachedPrefabKeepsNoParent()
        {
            Alvotia.ResourceManagement.ResourceInventory inventory = new GameObject("Resources").AddComponent<Alvotia.ResourceManagement.ResourceInventory>();
            Transform parent = new GameObject("Icons", typeof(RectTransform)).transform;

            // Asking for the same path parented and unparented must give two objects: the parented
            // one is a copy under the given transform.
            GameObject icon = inventory.GetResourceAtPathParentedTo("Prefabs/Beldabex/Arrangements/Icons/box", parent);
            GameObject prefab = inventory.GetResourceAtPath("Prefabs/Beldabex/Arrangements/Icons/box");

            Assert.NotSame(prefab, icon);
            Assert.Same(parent, icon.transform.parent);
            // The cached prefab has no parent, so parenting the copy did not move the cached
            // object.
            Assert.Null(prefab.transform.parent);
        }

        //
        // Notifications
        //
        private sealed class NotificationBar
        {
            /// <summary>
            /// The parts the notification tests reach into after setup; the manager and handler
            /// share one GameObject.
            /// </summary>
            public NotificationManager manager;
            public QueuedNotificationHandler handler;
            public NotificationBarView view;
            public AnimationEventDispatcher animation;
            public Text message;
        }

        /// <summary>The notification manager with a queued handler, and the bar view it shows
        /// through, animated by an event dispatcher.</summary>
        private static NotificationBar CreateNotificationBar()
        {
            NotificationBar bar = new NotificationBar();
            GameObject root = new GameObject("Notifications");
            // The root stays inactive while the handler, manager and view are linked, so their
            // Awake and Start see a complete setup.
            root.SetActive(false);
            bar.handler = root.AddComponent<QueuedNotificationHandler>();
            bar.manager = root.AddComponent<NotificationManager>();
            // The handler is a public field on the manager and is assigned directly, unlike the
            // view's private fields below.
            bar.manager.m_handler = bar.handler;

            GameObject view = new GameObject("NotificationBar", typeof(RectTransform));
            view.transform.SetParent(root.transform);
            GameObject message = new GameObject("Message", typeof(RectTransform));
            message.transform.SetParent(view.transform);
            bar.message = message.AddComponent<Text>();
            bar.animation = view.AddComponent<AnimationEventDispatcher>();
            bar.view = view.AddComponent<NotificationBarView>();
            Serialized.Set(bar.view, "m_messageTxt", bar.message);
            Serialized.Set(bar.view, "m_animationDispatcher", bar.animation);
            // The queued handler shows notifications through this view, whose message Text the
            // tests read back.
            bar.handler.m_view = bar.view;

            root.SetActive(true);
            // After activation one frame runs; the tests then reach this manager through
            // NotificationManager.Instance.
            PlayerLoop.RunFrame();
            return bar;
        }

        private static INotificationData Notification(string id, bool userCanDismiss = true, float duration = NotificationData.DEFAULT_DURATION)
        {
            // The message is "message " plus the id, so a test can tell from the bar's text which
            // notification is showing.
            return new NotificationData { ID = id, Message = "message " + id, UserCanDismiss = userCanDismiss, Duration = duration };
        }

        [Fact]
        public void NotificationsShowOneAtATimeInTheOrderTheyArePushed()
        {
            NotificationBar bar = CreateNotificationBar();

            // The first push shows at once and starts the enter animation; the second waits in the
            // handler's queue.
            NotificationManager.Instance.PushNotifcation(Notification("gift"));
            NotificationManager.Instance.PushNotifcation(Notification("wifi"));
            Assert.Equal("message gift", bar.message.text);
            Assert.True(bar.animation.Entering);

            // The bar hides itself when the notification's time is up; the exit clip then reports its end.
            Assert.True(PlayerLoop.RunUntil(() => bar.animation.Exiting, (int)(NotificationData.DEFAULT_DURATION * 60) + 5));
            Assert.Equal("message gift", bar.message.text);
            // OnExit stands in for the exit clip's end event; only after it does the queued
            // notification take the bar.
            bar.animation.OnExit();

            Assert.Equal("message wifi", bar.message.text);
        }

        [Fact]
        public void SelectingANotificationDismissesItOnlyIfTheUserMayAndAnEmptyBarShowsTheNextPushAtOnce()
        {
            NotificationBar bar = CreateNotificationBar();
            List<string> selected = new List<string>();
            NotificationManager.Instance.NotificationSelectedEvent += n => selected.Add(n.ID);

            // This notification may not be dismissed by the user and has a duration of 0; 600
            // frames are run before it is selected.
            NotificationManager.Instance.PushNotifcation(Notification("offline", false, 0));
            PlayerLoop.RunFrames(600);
            // Selecting it still raises NotificationSelectedEvent, which is why "offline" heads
            // the selected list, but the bar does not start exiting.
            bar.view.OnNotificationSelected("offline");
            Assert.False(bar.animation.Exiting);

            NotificationManager.Instance.PushNotifcation(Notification("gift"));
            // DismissNotifcation removes it even though the user may not, and the queued "gift"
            // follows once the exit ends.
            NotificationManager.Instance.DismissNotifcation("offline");
            Assert.True(bar.animation.Exiting);
            bar.animation.OnExit();
            Assert.Equal("message gift", bar.message.text);
            // "gift" may be dismissed by the user, so selecting it starts the exit straight away.
            bar.view.OnNotificationSelected("gift");
            Assert.True(bar.animation.Exiting);
            bar.animation.OnExit();
            // With the queue empty after the last exit, the handler is waiting for the next
            // notification.
            Assert.True(bar.handler.NotificationRequested);

            // A push onto the empty bar is shown in the same call, with no frame run.
            NotificationManager.Instance.PushNotifcation(Notification("achievement"));
            Assert.Equal("message achievement", bar.message.text);
            Assert.Equal(new[] { "offline", "gift" }, selected);
        }
    }
}
