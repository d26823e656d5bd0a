/*
 * Code-behind for a dialog: the constructor sets button visibility from which callbacks the model
 * holds, and each click runs its callback, then Model.Closed.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace WebUI
{
    public partial class DialogView
    {
        public DialogModel Model { get; set; }

        public bool ShowCancel { get; set; } = true;
        public bool ShowOk { get; set; } = true;

        public DialogView(DialogModel model)
        {
            Model = model;
            ShowCancel = Model.CancelPressed != null;
            ShowOk = Model.OkPressed != null;
            InitializeComponent();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The button callback runs before Closed, so it finishes before the next queued dialog
            // is shown.
            Model.OkPressed?.Invoke();
            Model.Closed?.Invoke();
        }

        private void Abort_Click(object sender, RoutedEventArgs e)
        {
            Model.CancelPressed?.Invoke();
            Model.Closed?.Invoke();
        }
    }
}
