/*
 * Holds state for a WPF view (a logo image, a stack of folder nodes with an active one, and
 * display flags) and announces changes only when NotifyProperty is called.
 */
using System.Windows.Media.Imaging;
using RENRATIA.Ixvivio.Client.Models;
using System.ComponentModel;

namespace WebUI
{
    public class MainModel : INotifyPropertyChanged
    {
        public BitmapImage LogoImage { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The property setters raise nothing, so call this with the changed property's exact name
        /// after assigning it.
        /// </summary>
        public void NotifyProperty(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableStack<FolderNode> Nodes { get; set; } = new ObservableStack<FolderNode>();

        public FolderNode ActiveNode { get; set; } = null;

        public bool ShowDistance { get; set; } = false;

        public bool ShowLength { get; set; } = false;

        public bool ShowDimensionA { get; set; } = false;

        public bool ShowDimensionB { get; set; } = false;

        public bool ShowDimensionC { get; set; } = false;
    }
}
