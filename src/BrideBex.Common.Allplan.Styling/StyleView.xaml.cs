/*
 * Code-behind for a WPF user control that edits a Style object. Its dependency properties take in
 * the Style being edited, an unused-here InitObj value, a texture-picker callback, and label
 * strings with English defaults that a host can replace with translations. The two click handlers
 * are the only logic: one asks the host callback for a texture and writes the result into the
 * Style, the other clears the texture. Either write goes through the Style.Texture setter, so
 * bindings and StylesChangedAction listeners hear about it.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace BrideBex.Common.Allplan.Styling
{
    public partial class StyleView : UserControl
    {
        /// <summary>
        /// The owner type comes from MethodBase.GetCurrentMethod().DeclaringType; a static field
        /// initializer runs inside StyleView's static constructor, so this resolves to StyleView,
        /// the same as typeof(StyleView) in the other registrations. The change callback is empty,
        /// and with no default value StyleData stays null until a host sets it.
        /// </summary>
        public static readonly DependencyProperty StyleDataProperty =
            DependencyProperty.Register("StyleData", typeof(Style), MethodBase.GetCurrentMethod().DeclaringType,
                new PropertyMetadata((s, e) =>
                {

                })
            );
        public Style StyleData
        {
            get => GetValue(StyleDataProperty) as Style;
            set => SetValue(StyleDataProperty, value);
        }

        /// <summary>
        /// Only stored and exposed; nothing in this code-behind reads it.
        /// </summary>
        public static readonly DependencyProperty InitObjProperty =
            DependencyProperty.Register("InitObj", typeof(object), typeof(StyleView), new PropertyMetadata(null));
        public object InitObj
        {
            get => GetValue(InitObjProperty);
            set => SetValue(InitObjProperty, value);
        }

        /// <summary>
        /// The host-supplied picker. It receives the current texture and returns the new one, or
        /// null to keep the current texture. The default is null.
        /// </summary>
        public static readonly DependencyProperty SelectTextureProperty =
            DependencyProperty.Register("SelectTexture", typeof(Func<string, string>), typeof(StyleView), new PropertyMetadata(null));
        public Func<string, string> SelectTexture
        {
            get { return (Func<string, string>)GetValue(SelectTextureProperty); }
            set { SetValue(SelectTextureProperty, value); }
        }

        /// <summary>
        /// This and the label properties below carry no logic; each shows its English default until
        /// a host assigns another string.
        /// </summary>
        public static readonly DependencyProperty LayerTranslationProperty =
            DependencyProperty.Register("LayerTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("Layer"));
        public string LayerTranslation
        {
            get { return (string)GetValue(LayerTranslationProperty); }
            set { SetValue(LayerTranslationProperty, value); }
        }

        public static readonly DependencyProperty ColorTranslationProperty =
            DependencyProperty.Register("ColorTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("Color"));
        public string ColorTranslation
        {
            get { return (string)GetValue(ColorTranslationProperty); }
            set { SetValue(ColorTranslationProperty, value); }
        }

        public static readonly DependencyProperty ColorByLayerTranslationProperty =
            DependencyProperty.Register("ColorByLayerTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("By layer"));
        public string ColorByLayerTranslation
        {
            get { return (string)GetValue(ColorByLayerTranslationProperty); }
            set { SetValue(ColorByLayerTranslationProperty, value); }
        }

        public static readonly DependencyProperty PenTranslationProperty =
            DependencyProperty.Register("PenTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("Pen"));
        public string PenTranslation
        {
            get { return (string)GetValue(PenTranslationProperty); }
            set { SetValue(PenTranslationProperty, value); }
        }

        public static readonly DependencyProperty PenByLayerTranslationProperty =
            DependencyProperty.Register("PenByLayerTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("By Layer"));
        public string PenByLayerTranslation
        {
            get { return (string)GetValue(PenByLayerTranslationProperty); }
            set { SetValue(PenByLayerTranslationProperty, value); }
        }

        public static readonly DependencyProperty LineTypeTranslationProperty =
            DependencyProperty.Register("LineTypeTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("LineType"));
        public string LineTypeTranslation
        {
            get { return (string)GetValue(LineTypeTranslationProperty); }
            set { SetValue(LineTypeTranslationProperty, value); }
        }

        public static readonly DependencyProperty LineByLayerTypeTranslationProperty =
            DependencyProperty.Register("LineByLayerTypeTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("By Layer"));
        public string LineByLayerTypeTranslation
        {
            get { return (string)GetValue(LineByLayerTypeTranslationProperty); }
            set { SetValue(LineByLayerTypeTranslationProperty, value); }
        }

        public static readonly DependencyProperty FaceTranslationProperty =
            DependencyProperty.Register("FaceTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("Face"));
        public string FaceTranslation
        {
            get { return (string)GetValue(FaceTranslationProperty); }
            set { SetValue(FaceTranslationProperty, value); }
        }

        public static readonly DependencyProperty SelectTextureTranslationProperty =
            DependencyProperty.Register("SelectTextureTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("Select Texture"));
        public string SelectTextureTranslation
        {
            get { return (string)GetValue(SelectTextureTranslationProperty); }
            set { SetValue(SelectTextureTranslationProperty, value); }
        }

        public static readonly DependencyProperty NoTextureTranslationProperty =
            DependencyProperty.Register("NoTextureTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("No texture selected"));
        public string NoTextureTranslation
        {
            get { return (string)GetValue(NoTextureTranslationProperty); }
            set { SetValue(NoTextureTranslationProperty, value); }
        }

        public static readonly DependencyProperty TextureTranslationProperty =
            DependencyProperty.Register("TextureTranslation", typeof(string), typeof(StyleView), new PropertyMetadata("Select texture"));
        public string TextureTranslation
        {
            get { return (string)GetValue(TextureTranslationProperty); }
            set { SetValue(TextureTranslationProperty, value); }
        }

        /// <summary>
        /// Loads the markup half of this partial class, which creates the child elements.
        /// </summary>
        public StyleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the current texture to the host callback and stores a non-null result. For
        /// example, if the callback returns "brick", Texture becomes "brick" and both Style events
        /// fire. If it returns null, Texture is unchanged and no event fires.
        /// </summary>
        private void OnSelectTextureClick(object sender, RoutedEventArgs e)
        {
            // Exceptions thrown by the callback are caught here and do not reach the WPF event
            // pipeline. So is the NullReferenceException raised when SelectTexture or StyleData
            // has not been set.
            try
            {
                var texture = SelectTexture.Invoke(StyleData.Texture);
                if (texture != null)
                    StyleData.Texture = texture;
            }
            catch (Exception exc)
            {
                // The failure is only written to the console in five forms; nothing is shown to
                // the user and the Style keeps its previous texture.
                Console.WriteLine("Texture exception {0}", exc.ToString());
                Console.WriteLine("Texture exception {0}", exc.Message);
                Console.WriteLine("Texture exception {0}", exc.StackTrace);
                Console.WriteLine("Texture exception {0}", exc.InnerException);
                Console.WriteLine("Texture exception {0}", exc.GetType());
            }
        }

        /// <summary>
        /// Resets the texture to the empty string, the same value a new Style starts with, and
        /// raises the Texture events.
        /// </summary>
        private void DeleteTexture(object sender, RoutedEventArgs e)
        {
            StyleData.Texture = string.Empty;
        }
    }
}
