/*
 * Holds one tree node read from JSON for a WPF view to bind to: header, info text, options, an
 * image URL and files. It also offers values worked out for the view and raises PropertyChanged
 * when SelectedOption is set or NotifyProperty is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Media.Imaging;

namespace RENRATIA.Ixvivio.Client.Models
{
    public class FolderNode : INotifyPropertyChanged
    {
        [JsonPropertyName("id")]
        public object? Id { get; set; }

        [JsonPropertyName("header_text")]
        public string Header { get; set; } = string.Empty;

        [JsonPropertyName("info_text")]
        public string InfoText { get; set; } = string.Empty;

        [JsonPropertyName("options")]
        public IEnumerable<Option> Options { get; set; } = Enumerable.Empty<Option>();

        [JsonPropertyName("image_url")]
        public string Image { get; set; } = string.Empty;

        [JsonPropertyName("files")]
        public IEnumerable<FileModel> Files { get; set; } = Enumerable.Empty<FileModel>();



        [JsonInclude]
        public BitmapImage BitmapImage { get; set; } = null;

        public int GeometryFileCount
        {
            get
            {
                if (Files == null) return 0;
                // Lowercases each extension before comparing, so "a.JSON", "b.json" and "c.txt"
                // give 2.
                return Files.Select(x => Path.GetExtension(x.Name).ToLower()).Where(x => x.Equals(".json")).Count();
            }
        }

        [JsonIgnore]
        private object _selectedOption = string.Empty;
        public object SelectedOption
        {
            get => _selectedOption;
            // Raises the change event on every set, even when the value is unchanged.
            set
            {
                _selectedOption = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedOption)));
            }
        }

        [JsonIgnore]
        public Visibility NodeVisibility
        {
            get
            {
                // A null or empty Options collapses the node.
                if (Options == null || Options.Count() == 0) return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        public Guid Guid { get; private set; } = Guid.NewGuid();

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// When called from a property setter with no argument, the setter's property name is
        /// passed.
        /// </summary>
        public void NotifyProperty([CallerMemberName] string? propertyName = null)
        {
           PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Kept out of JSON so serializing doesn't loop from child to parent.
        /// </summary>
        [JsonIgnore]
        public FolderNode? ParentNode { get; set; } = null;
    }
}
