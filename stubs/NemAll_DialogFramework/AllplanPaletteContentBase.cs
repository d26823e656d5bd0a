// Stand-in for the CAD host's dialog framework (NemAll_DialogFramework), which cannot be had here:
// the palette base class with only what this project calls.
using System.Windows.Controls;

namespace WpfGuiHelpers
{
    public class AllplanPaletteContentBase : UserControl
    {
        public bool HasSearchSupport { get; set; } = true;

        public bool IsBreadcrumbForbidden { get; set; }

        public virtual string GuiObjectCodeName => GetType().FullName;

        public virtual void Dispose()
        {
        }
    }
}
