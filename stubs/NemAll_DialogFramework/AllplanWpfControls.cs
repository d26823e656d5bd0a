// Stand-in for the CAD host's dialog framework (NemAll_DialogFramework), which cannot be had here:
// plain WPF controls with only what this project calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace AllplanWpfControls
{
    public class AllplanButton : Button
    {
    }

    /// <summary>
    /// The palette's dialog bar: a Cancel and an Update button, right-aligned.
    /// </summary>
    public class AllplanStandardDialogBar : StackPanel
    {
        public enum SDBButtonType { Cancel, Update }

        private readonly Dictionary<SDBButtonType, AllplanButton> buttons = new Dictionary<SDBButtonType, AllplanButton>();

        public AllplanStandardDialogBar()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Right;
            foreach (var type in new[] { SDBButtonType.Cancel, SDBButtonType.Update })
            {
                var button = new AllplanButton { Content = type.ToString(), MinWidth = 80, Margin = new Thickness(4) };
                buttons[type] = button;
                Children.Add(button);
            }
        }

        public AllplanButton this[SDBButtonType type] => buttons[type];
    }
}
