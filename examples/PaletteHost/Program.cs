// Does the CAD host's part for the palette, and no more: holds it in a window, hands it the scan
// path, an init object and a texture function, sets what it shows, and prints the result.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using RENRATIA.Ixvivio.Model;
using RENRATIA.Ixvivio.UI;

namespace PaletteHost
{
    /// <summary>
    /// Stands in for the CAD host, so the palette can run in an ordinary WPF window.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Argument: the scan path; the sample data when none is given.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var app = new Application();
            var window = new Window { Title = "Palette host", Width = 420, Height = 760 };
            var palette = new RENRATIAIxvivioView();

            // A relative argument is resolved against the current directory; the palette then
            // looks for logo.png directly inside this folder.
            palette.SetScanPath(Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "sample-data")));
            // The window becomes the model's WpfInitObject once loading starts.
            palette.SetInitObject(window);
            palette.TextureFunction = current =>
            {
                // The dialog starts with the file name of the current texture path.
                var dialog = new OpenFileDialog { Title = "Texture", FileName = Path.GetFileName(current) };
                // Owned by the window; cancelling gives null instead of a path.
                return dialog.ShowDialog(window) == true ? dialog.FileName : null;
            };

            var view = palette.ViewModel;
            // The editor clamps a value only while its Show flag is set, using the bounds below; B
            // and C are not switched on here.
            view.MainModel.ShowDistance = true;
            view.MainModel.ShowLength = true;
            view.MainModel.ShowDimensionA = true;
            view.UIModel.DistanceMin = 0;
            view.UIModel.DistanceMax = 500;
            // For example, a Length of 7000 becomes 6000.
            view.UIModel.LengthMin = 500;
            view.UIModel.LengthMax = 6000;
            view.UIModel.DimensionMinA = 10;
            view.UIModel.DimensionMaxA = 300;

            // Each Update click prints the model as it is at that moment.
            palette.ApplyRequest += () => PrintResult(view.Model);
            // Closing the window then runs DeleteMe through the Closed handler.
            palette.CancelRequest += window.Close;
            // Loading waits for the first render, after everything above is set, since the palette
            // copies those settings only then.
            window.ContentRendered += (s, e) => palette.SetIsLoaded(true);
            window.Closed += (s, e) => palette.DeleteMe();

            window.Content = palette;
            app.Run(window);
        }

        private static void PrintResult(RenratiaIxvivioModel model)
        {
            Console.WriteLine($"ResultPath: {model.ResultPath}");
            Console.WriteLine("Product name: " + string.Join(", ", model.ProductName.Select(part => $"{part["Level"]}: {part["Value"]}")));
            Console.WriteLine($"Distance {model.Distance}, Length {model.Length}, A {model.DimensionA}, B {model.DimensionB}, C {model.DimensionC}");
            // Prints one line per style, adding "by layer" after each value whose ByLayer flag is
            // set.
            foreach (var (name, style) in new[] { ("Beton", model.Styles.BetonStyle), ("Bewehrung", model.Styles.BewehrungsStyle), ("Einbauteile", model.Styles.EinbauteileStyle) })
                Console.WriteLine($"{name}: layer {style.Layer}, color {style.Color}{(style.ColorByLayer ? " by layer" : "")}, pen {style.Pen}{(style.PenByLayer ? " by layer" : "")}, " +
                    $"stroke {style.Stroke}{(style.StrokeByLayer ? " by layer" : "")}, face {style.Face}, texture '{style.Texture}'");
        }
    }
}
