/*
 * Queues dialog models on a shared stack and shows them one at a time, each in its own DialogView.
 * The public Show*Dialog methods build a model, push it and try to show it. Nothing is shown until
 * Init sets the initialized flag; after that, pending models appear newest first. Each shown
 * model's Closed callback is wired to CloseDialog, which closes the current view and shows the
 * next pending model, so closing works through the stack.
 */
using System;
using System.Collections.Generic;

namespace WebUI
{
    public static class DialogExtensions
    {
        private const string IDENTIFIER = "RootDialog";

        /// <summary>
        /// Last in, first out: if A and then B are pushed before Init, Init shows B, and A appears
        /// only after B closes.
        /// </summary>
        private static Stack<DialogModel> Dialogs { get; set; } = new Stack<DialogModel>();
        private static readonly object DialogLock = new object();

        private static bool isDialogVisible => false;

        private static bool _isInitialized = false;

        /// <summary>
        /// Holds the view only while its ShowDialog call is running and is null otherwise, so
        /// CloseDialog then just tries to show the next model.
        /// </summary>
        private static DialogView currentView;

        public static void Init(this MainView mainView)
        {
            // The flag must be set before ShowDialog runs, or its guard returns without showing
            // the models queued so far.
            _isInitialized = true;
            ShowDialog();
        }

        /// <summary>
        /// Closing closes the shown dialog, then hands off to ShowDialog, which pops and shows the
        /// next pending model, if any.
        /// </summary>
        private static void CloseDialog()
        {
            currentView?.Close();
            ShowDialog();
        }
        private static void ShowDialog()
        {
            lock (DialogLock)
            {
                if (!_isInitialized)
                    return;

                if (isDialogVisible)
                    return;

                if (Dialogs.Count == 0)
                    return;

                try
                {
                    // The model leaves the stack before the view is built, so if anything below
                    // throws, the catch drops that dialog.
                    DialogModel model = Dialogs.Pop();
                    var view = new DialogView(model);
                    model.Closed += CloseDialog;
                    currentView = view;
                    view.ShowDialog();
                    currentView = null;
                }
                catch (Exception)
                {
                }
            }
        }

        public static void ShowInfoDialog(this MainView mainView, string title, string description, Action ok, Action cancel = null)
            => mainView.ShowDialog(DialogModelType.INFO, title, description, ok, cancel);

        public static void ShowWarningDialog(this MainView mainView, string title, string description, Action ok, Action cancel = null)
            => mainView.ShowDialog(DialogModelType.WARNING, title, description, ok, cancel);

        public static void ShowErrorDialog(this MainView mainView, string title, string description, Action ok, Action cancel = null)
            => mainView.ShowDialog(DialogModelType.ERROR, title, description, ok, cancel);

        public static void ShowFatalDialog(this MainView mainView, string title, string description, Action ok, Action cancel = null)
            => mainView.ShowDialog(DialogModelType.FATAL, title, description, ok, cancel);

        public static void ShowSuccessDialog(this MainView mainView, string title, string description, Action ok, Action cancel = null)
            => mainView.ShowDialog(DialogModelType.SUCCESS, title, description, ok, cancel);

        /// <summary>
        /// With both callbacks null the view hides both buttons, leaving HideDialog to close it.
        /// </summary>
        public static void ShowBlockingDialog(this MainView mainView, string title, string description)
            => mainView.ShowDialog(DialogModelType.BLOCKING, title, description, null, null);

        public static void HideDialog(this MainView mainView)
            => CloseDialog();

        private static void ShowDialog(this MainView mainView, DialogModelType type, string title, string description, Action ok = null, Action cancel = null)
        {
            DialogModel model = new DialogModel(type) { Title = title, Description = description, OkPressed = ok, CancelPressed = cancel };
            Dialogs.Push(model);
            ShowDialog();
        }
    }
}
