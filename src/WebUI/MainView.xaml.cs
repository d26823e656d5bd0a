/*
 * A WPF control that runs the configurator once the host calls SetIsLoaded(true). At that point it
 * registers global events, unless an earlier view already did. It passes the host's init object
 * and texture function into the result model, loads the logo, builds a DataClient from the
 * settings and scan path, and pushes the project's root level onto MainModel.Nodes. Choosing an
 * option on a level removes every level above it, rebuilds the product name from the remaining
 * choices, and pushes the level that the option opens. If that level has geometry files, their
 * geometry becomes the model's ResultPath. Meanwhile every change to the result model is clamped
 * to the host's bounds, and Dispose raises Unloading only for a view that began loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using RENRATIA.Ixvivio.Client.Models;
using RENRATIA.Ixvivio.Data;
using RENRATIA.Ixvivio.Model;
using WebUI.Properties;

namespace WebUI
{
    /// <summary>
    /// The configurator: one level a chosen option, the values the host shows and the styles.
    /// </summary>
    public partial class MainView : UserControl, IDisposable
    {
        /// <summary>
        /// Shared by all instances: RegisterEvents runs for the first view that loads, not again
        /// for later ones.
        /// </summary>
        private static bool eventsRegistered = false;
        /// <summary>
        /// Makes loading run at most once per view, and tells Dispose whether loading began.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Null until loading reaches it; a selection before then fails inside the handler's try
        /// and shows an error dialog.
        /// </summary>
        private IDataClient dataClient;

        public string ScanPath { get; set; }

        public string LogoPath { get; set; }

        public object WpfInitObject { get; set; }

        /// <summary>
        /// Copied into the model when loading starts, so a later assignment does not reach it.
        /// </summary>
        public Func<string, string> SelectTexture { get; set; }

        public MainViewUIModel UIModel { get; } = new MainViewUIModel();

        public MainModel MainModel { get; } = new MainModel();

        /// <summary>
        /// The result that the host reads when it applies.
        /// </summary>
        public RenratiaIxvivioModel Model { get; } = new RenratiaIxvivioModel();

        public MainView()
        {
            InitializeComponent();
            // The style view works on the same result model, so style edits land in what the host
            // reads.
            styleView.SharedModel = Model;
            // Subscribed from construction, so clamping already applies before loading; Dispose
            // removes it.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        /// <summary>
        /// Nothing is loaded before this gets true; the host sets its paths, flags and bounds before.
        /// </summary>
        public async void SetIsLoaded(bool isLoaded)
        {
            // A false argument or a second true call returns at once.
            if (!isLoaded || this.isLoaded)
                return;
            this.isLoaded = true;

            if (!eventsRegistered)
            {
                GlobalEventHandler.RegisterEvents();
                eventsRegistered = true;
            }
            this.Init();

            // Host objects are put in place before Loaded is raised.
            Model.WpfInitObject = WpfInitObject;
            Model.SelectTexture = SelectTexture;
            Model.Loaded?.Invoke();

            try
            {
                // File.Exists gives false for a null or missing path, so then LogoImage is simply
                // left unset.
                if (File.Exists(LogoPath))
                    MainModel.LogoImage = new BitmapImage(new Uri(Path.GetFullPath(LogoPath)));
                // The logo and the Show flags that the host set.
                MainModel.NotifyProperty(string.Empty);

                // Project id and access token come from the application settings; the scan path is
                // passed on as given.
                dataClient = new DataClient(Settings.Default.ProjectId, Settings.Default.AccessToken, ScanPath);
                await dataClient.Initialize();
                var initialData = await dataClient.GetInitialData();
                // The root level has no parent.
                await PushNode(initialData.Node, null);
            }
            catch (Exception exc)
            {
                // Any failure in logo, client setup or the first requests ends here; isLoaded
                // stays true, so a later SetIsLoaded(true) does not retry.
                this.ShowErrorDialog("Error", exc.Message, () => { });
            }
        }

        private async Task PushNode(FolderNode node, FolderNode parentNode)
        {
            node.ParentNode = parentNode;
            // A cached level comes back with the option chosen on it before.
            node.SelectedOption = null;
            // A node that already holds its bitmap keeps it, so each node object fetches its image
            // at most once.
            if (node.BitmapImage == null && !string.IsNullOrEmpty(node.Image))
            {
                node.BitmapImage = await dataClient.GetImage(node.Image);
                node.NotifyProperty(nameof(FolderNode.BitmapImage));
            }

            // The new level goes on top, so the stack runs from the root to the active level.
            MainModel.Nodes.Push(node);
            MainModel.ActiveNode = node;
            MainModel.NotifyProperty(nameof(MainModel.ActiveNode));
        }

        private async void Option_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a combo box bound to a FolderNode with an Option selected gets through; a
            // cleared selection is ignored.
            if (sender is not ComboBox { DataContext: FolderNode node, SelectedItem: Option option })
                return;

            try
            {
                // The levels below the one chosen on leave.
                while (MainModel.Nodes.Count > 0 && MainModel.Nodes.Peek() != node)
                    MainModel.Nodes.Pop();
                node.SelectedOption = option;

                // The name is rebuilt from scratch, so parts of removed levels never remain.
                Model.CleanProductName();
                // The stack enumerates from the bottom: with X chosen on the root and Y on the
                // next level, X gets level 0 and Y level 1; a level without a choice still uses up
                // a number.
                var level = 0;
                foreach (FolderNode shown in (IEnumerable<FolderNode>)MainModel.Nodes)
                {
                    if (shown.SelectedOption is Option chosen)
                        Model.AddProductNamePart(chosen.Display, level);
                    level++;
                }

                // The chosen option's id names the folder that becomes the next level.
                var nextNode = await dataClient.GetNode(option.Id.ToString());
                await PushNode(nextNode, node);

                // A level without geometry files leaves ResultPath as it was.
                if (nextNode.GeometryFileCount > 0)
                    Model.ResultPath = await dataClient.GetGeometry(nextNode.Id.ToString());
            }
            catch (Exception exc)
            {
                this.ShowErrorDialog("Error", exc.Message, () => { });
            }
        }

        /// <summary>
        /// Keeps each value that the host shows within its bounds.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A value is clamped only while its Show flag is set; for example, a Length of 7000
            // with bounds 500 to 6000 is stored as 6000.
            switch (e.PropertyName)
            {
                case nameof(Model.Distance) when MainModel.ShowDistance:
                    Model.Distance = Clamp(Model.Distance, UIModel.DistanceMin, UIModel.DistanceMax);
                    break;
                case nameof(Model.Length) when MainModel.ShowLength:
                    Model.Length = Clamp(Model.Length, UIModel.LengthMin, UIModel.LengthMax);
                    break;
                case nameof(Model.DimensionA) when MainModel.ShowDimensionA:
                    Model.DimensionA = Clamp(Model.DimensionA, UIModel.DimensionMinA, UIModel.DimensionMaxA);
                    break;
                case nameof(Model.DimensionB) when MainModel.ShowDimensionB:
                    Model.DimensionB = Clamp(Model.DimensionB, UIModel.DimensionMinB, UIModel.DimensionMaxB);
                    break;
                case nameof(Model.DimensionC) when MainModel.ShowDimensionC:
                    Model.DimensionC = Clamp(Model.DimensionC, UIModel.DimensionMinC, UIModel.DimensionMaxC);
                    break;
            }
        }

        /// <summary>
        /// The minimum is applied last, so when min exceeds max the result is min: Clamp(5, 10, 3)
        /// gives Min(3, 5) = 3, then Max(10, 3) = 10.
        /// </summary>
        private static double Clamp(double value, double min, double max) => Math.Max(min, Math.Min(max, value));

        public void Dispose()
        {
            // Stores the styles only when they were restored first.
            if (isLoaded)
                Model.Unloading?.Invoke();
            GlobalEventHandler.Unregister();
            // Detaching stops clamping on this model after disposal.
            Model.PropertyChanged -= Model_PropertyChanged;
        }
    }
}
