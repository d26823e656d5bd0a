/*
 * Hosts a view whose SharedModel dependency property supplies both its DataContext and the model
 * whose three styles it persists. When a model is assigned, the view subscribes to that model's
 * Loaded and Unloading events. On load it reads the Beton, Bewehrung and Einbauteile styles from
 * per-region settings and merges them into the model through ModelHelper. On unloading it writes
 * the model's current styles back under the same region names.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RENRATIA.Ixvivio.Model;
using BrideBex.Common.Allplan.Styling;
using BrideBex.Common.Model;
using BrideBex.Common.Settings;
using Style = BrideBex.Common.Allplan.Styling.Style;

namespace WebUI
{
    /// <summary>
    /// Interaction logic for StyleView.xaml
    /// </summary>
    public partial class StyleView : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The owner type comes from the declaring type of the static initializer, which is
        /// StyleView.
        /// </summary>
        public static readonly DependencyProperty SharedModelProperty =
            DependencyProperty.Register("SharedModel", typeof(RenratiaIxvivioModel), MethodBase.GetCurrentMethod().DeclaringType,
                new PropertyMetadata((obj, args) =>
                {
                    // Unhooks the previous model and hooks the newly assigned one, if any, so its
                    // styles are restored when it loads and saved before it unloads.
                    if (obj is StyleView view)
                    {
                        // Unsubscribing the old model first keeps a replaced model from still
                        // triggering loads or saves on this view.
                        if (args.OldValue is RenratiaIxvivioModel oldModel)
                        {
                            oldModel.Loaded -= view.Model_Loaded;
                            oldModel.Unloading -= view.Unloading;
                        }
                        if (view.SharedModel != null)
                        {
                            view.SharedModel.Loaded += view.Model_Loaded;
                            view.SharedModel.Unloading += view.Unloading;
                        }
                        view.NotifyProperty("SharedModel");
                    }
                }));

        public RenratiaIxvivioModel SharedModel
        {
            get { return (RenratiaIxvivioModel)GetValue(SharedModelProperty); }
            set
            {
                // DataContext is set only on this CLR setter path. A value applied through a
                // binding or SetValue goes straight to the dependency property callback and leaves
                // DataContext unchanged. This path raises the SharedModel notification twice, once
                // from the callback and once here.
                SetValue(SharedModelProperty, value);
                DataContext = SharedModel;
                NotifyProperty("SharedModel");
            }
        }
        public StyleView()
        {
            InitializeComponent();
        }

        public void Model_Loaded()
        {
            ModelHelper<Style>.Update(SharedModel.Styles.BetonStyle, LoadStyle("Beton"));
            ModelHelper<Style>.Update(SharedModel.Styles.BewehrungsStyle, LoadStyle("Bewehrung"));
            ModelHelper<Style>.Update(SharedModel.Styles.EinbauteileStyle, LoadStyle("Einbauteile"));
        }


        public void Unloading()
        {
            StoreStyle("Beton", SharedModel.Styles.BetonStyle);
            StoreStyle("Bewehrung", SharedModel.Styles.BewehrungsStyle);
            StoreStyle("Einbauteile", SharedModel.Styles.EinbauteileStyle);
        }

        private Style LoadStyle(string region)
        {
            // The region string becomes the last segment of the settings path, so the names used
            // in Model_Loaded and Unloading must match for a saved style to be read back. The
            // settings object is disposed after each single load.
            using (var settings = new RegistrySettings<Style>(new[] { "RENRATIA-Ixvivio", "Styles", region }))
            {
                return settings.Load();
            }
        }

        private void StoreStyle(string region, Style style)
        {
            using (var settings = new RegistrySettings<Style>(new[] { "RENRATIA-Ixvivio", "Styles", region }))
            {
                settings.Save(style);
            }
        }
        private void NotifyProperty([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
