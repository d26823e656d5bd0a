/*
 * Hosts the main view inside an Allplan palette and relays setup values to it. The constructor
 * sets up assembly resolution, builds the XAML, creates the wrapper that holds the main view, and
 * wires the dialog bar's Cancel and Update buttons to the CancelRequest and ApplyRequest events.
 * SetScanPath, SetInitObject and TextureFunction only store values, and SetIsLoaded(true) then
 * copies them into the main view.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using RENRATIA.Ixvivio.Model;
using AllplanWpfControls;
using WpfGuiHelpers;
using System.IO;

namespace RENRATIA.Ixvivio.UI
{
   /// <summary>
   /// Interaction logic for RENRATIA.Ixvivio.View.xaml
   /// </summary>
   public partial class RENRATIAIxvivioView : AllplanPaletteContentBase, INotifyPropertyChanged
   {
      private readonly AssemblyHelper AssemblyHelper;
      private readonly ViewWrapper ViewWrapper;

      public event Action? ApplyRequest;
      public event Action? CancelRequest;

      private string _scanPath;

      public WebUI.MainView ViewModel => ViewWrapper.MainView;

      private string? logoPath;

      private object? _initObject;

      public RENRATIAIxvivioView()
      {
         AssemblyHelper = new AssemblyHelper();
         // Runs before InitializeComponent, so assembly resolution is in place when the XAML is
         // loaded.
         AssemblyHelper.ResolveAssemblies();
         InitializeComponent();

         ViewWrapper = new ViewWrapper();

         Loaded += (sender, e) =>
         {
            // Loaded fires again each time the palette is shown; the wrapper is added only once.
            if (!insertInto.Children.Contains(ViewWrapper))
               insertInto.Children.Add(ViewWrapper);
         };

         InitAllplanView();
         InitView();
      }

      public event PropertyChangedEventHandler PropertyChanged;

      public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }

      public void DeleteMe()
      {
         // Invoke runs the teardown on the UI thread that owns these controls and blocks the
         // caller until it is done.
         Application.Current.Dispatcher.Invoke(() =>
         {
            AssemblyHelper.UnRegister();
            ViewWrapper?.Dispose();
            this.Dispose();
         });
      }

      public void SetScanPath(string path)
      {
         _scanPath = path;
         // The logo path is derived from the scan path, so a scan path of "scan" gives
         // "scan\logo.png".
         logoPath = Path.Combine(path, "logo.png");
      }

      private void InitView()
      {

      }

      public void SetIsLoaded(bool isLoaded)
      {
         // A false value changes nothing. Values set after a true call stay here until
         // SetIsLoaded(true) is called again.
         if (!isLoaded)
         {
            return;
         }

         // The scan path is copied into both the main view and its UI model.
         ViewWrapper.MainView.ScanPath = _scanPath;
         ViewWrapper.MainView.UIModel.ScanPath = _scanPath;
         ViewWrapper.MainView.LogoPath = logoPath;
         ViewWrapper.MainView.WpfInitObject = _initObject;
         ViewWrapper.MainView.SelectTexture = TextureFunction;
         // The main view is told it is loaded only after all the values above are assigned.
         ViewWrapper.MainView.SetIsLoaded(true);
      }

      public override string GuiObjectCodeName => GetType().AssemblyQualifiedName;

      private void InitAllplanView()
      {
         HasSearchSupport = false;
         IsBreadcrumbForbidden = true;

         // The buttons only raise events, and the host's handlers decide what Cancel and Update
         // do.
         m_AllplanPaletteDialogbar[AllplanStandardDialogBar.SDBButtonType.Cancel].Click += (s, args) => CancelRequest?.Invoke();
         m_AllplanPaletteDialogbar[AllplanStandardDialogBar.SDBButtonType.Update].Click += (s, args) => ApplyRequest?.Invoke();
      }

      public void SetInitObject(object initObject)
      {
         _initObject = initObject;
      }

      public Func<string, string>? TextureFunction { get; set; }

      public bool GoBack() => false;
   }
}
