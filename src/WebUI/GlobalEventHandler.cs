/*
 * Registers class-wide WPF handlers that apply to every TextBox and ComboBox. A TextBox selects
 * all its text when it gets focus or mouse capture. Return pushes its bound Text to the source,
 * and Escape moves focus on. A left mouse-up toggles a ComboBox's dropdown.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WebUI
{
    internal static class GlobalEventHandler
    {
        /// <summary>
        /// The only keys TextBox_KeyUpEvent acts on; every other key returns early.
        /// </summary>
        private static readonly Key[] UPDATE_KEYS = { Key.Return, Key.Escape };

        public static void RegisterEvents()
        {
            RegisterTextBoxSelection();
        }

        public static void Unregister()
        {
        }

        #region " TextBox "

        private static void RegisterTextBoxSelection()
        {
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.KeyUpEvent, new RoutedEventHandler(TextBox_KeyUpEvent));
            EventManager.RegisterClassHandler(typeof(ComboBox), UIElement.MouseLeftButtonUpEvent, new RoutedEventHandler(ComboBox_MouseUpEvent));
            // The final true makes this handler run even when the mouse-capture event was already
            // marked handled.
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotMouseCaptureEvent, new RoutedEventHandler(OnGotMouseCapture), true);
        }

        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
                textBox.SelectAll();
        }

        private static void OnGotMouseCapture(object sender, RoutedEventArgs e)
        {
            // Checks OriginalSource, so it selects only when the TextBox itself took capture.
            if (e.OriginalSource is TextBox textBox)
                textBox.SelectAll();
        }

        private static void TextBox_KeyUpEvent(object sender, RoutedEventArgs e)
        {
            if (e is not KeyEventArgs keyEventArgs)
                return;

            if (!UPDATE_KEYS.Contains(keyEventArgs.Key))
                return;

            if (sender is not TextBox textBox)
                return;

            // Return - UpdateSource
            // Esc - Focus to next element
            try
            {
                if (keyEventArgs.Key == Key.Return)
                {
                    // Return commits the text to the bound property at once instead of waiting for
                    // the binding's update trigger; with no binding the ?. makes this a no-op.
                    textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                }
                else if (keyEventArgs.Key == Key.Escape)
                {
                    // Escape moves focus to the next element in tab order, which leaves the
                    // TextBox.
                    textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch
            {
            }
        }

        private static void ComboBox_MouseUpEvent(object sender, RoutedEventArgs e)
        {
            // The handler is typed for RoutedEventArgs, so anything that is not mouse event data
            // is ignored.
            if (e is not MouseEventArgs _)
                return;

            if (sender is not ComboBox comboBox)
                return;

            if (comboBox.IsDropDownOpen)
            {
                comboBox.IsDropDownOpen = false; //Close the dropdown
            }
            else
            {
                comboBox.IsDropDownOpen = true; //Open the dropdown
            }

            // Marking the event handled stops it from routing further.
            e.Handled = true;
        }
        #endregion
    }
}
