/*
 * Holds one set of drawing attributes (layer, color, pen, face, stroke, texture, and by-layer
 * flags for color, pen and stroke) and reports every change. Each property setter stores its value
 * and then calls NotifyProperty. NotifyProperty raises two events in turn: PropertyChanged with
 * the property name, for data binding, and StylesChangedAction with no arguments, for listeners
 * that only need to know that something in the style changed. No value is validated or clamped, so
 * any int or string is accepted as given.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrideBex.Common.Allplan.Styling
{
    public class Style : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by the field initializers and the optional-parameter constructor, so both ways of
        /// building a Style start from the same values.
        /// </summary>
        private const int DEFAULT_COLOR = 1;
        private const int DEFAULT_LAYER = 0;
        private const int DEFAULT_PEN = 1;
        private const int DEFAULT_FACE = 1;
        private const int DEFAULT_STROKE = 1;
        private const string DEFAULT_TEXTURE = "";

        private int layer = DEFAULT_LAYER;
        private int color = DEFAULT_COLOR;
        private bool colorByLayer = false;
        private int pen = DEFAULT_PEN;
        private bool penByLayer = false;
        private int face = DEFAULT_FACE;
        private int stroke = DEFAULT_STROKE;
        private bool strokeByLayer = false;
        private string texture = DEFAULT_TEXTURE;

        /// <summary>
        /// A call to new Style() binds here rather than to the optional-parameter constructor,
        /// because overload resolution prefers a candidate that needs no default arguments; the
        /// field initializers alone supply the values.
        /// </summary>
        public Style()
        {
        }

        /// <summary>
        /// Assigns through the properties, so each one raises its events, but no handler can be
        /// attached yet; the three by-layer flags are not parameters and keep their false default.
        /// </summary>
        public Style(int color = DEFAULT_COLOR, int layer = DEFAULT_LAYER, int pen = DEFAULT_PEN,
            int face = DEFAULT_FACE, int stroke = DEFAULT_STROKE, string texture = DEFAULT_TEXTURE)
        {
            Color = color;
            Layer = layer;
            Pen = pen;
            Face = face;
            Stroke = stroke;
            Texture = texture;
        }

        public int Layer
        {
            get { return layer; }
            // There is no equality check, so assigning the current value again still raises both
            // events; every setter below works the same way.
            set
            {
                layer = value;
                NotifyProperty("Layer");
            }
        }

        public int Color
        {
            get { return color; }
            set
            {
                color = value;
                NotifyProperty("Color");
            }
        }

        public bool ColorByLayer
        {
            get { return colorByLayer; }
            set
            {
                colorByLayer = value;
                NotifyProperty("ColorByLayer");
            }
        }

        public int Pen
        {
            get { return pen; }
            set
            {
                pen = value;
                NotifyProperty("Pen");
            }
        }

        public bool PenByLayer
        {
            get { return penByLayer; }
            set
            {
                penByLayer = value;
                NotifyProperty("PenByLayer");
            }
        }

        public int Face
        {
            get { return face; }
            set
            {
                face = value;
                NotifyProperty("Face");
            }
        }

        public int Stroke
        {
            get { return stroke; }
            set
            {
                stroke = value;
                NotifyProperty("Stroke");
            }
        }

        public bool StrokeByLayer
        {
            get { return strokeByLayer; }
            set
            {
                strokeByLayer = value;
                NotifyProperty("StrokeByLayer");
            }
        }

        public string Texture
        {
            get { return texture; }
            set
            {
                texture = value;
                NotifyProperty("Texture");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged fires before StylesChangedAction, so bindings have refreshed by the time
        /// whole-style listeners run; all setters pass the name explicitly, so the caller-name
        /// default is never used.
        /// </summary>
        private void NotifyProperty([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            StylesChangedAction?.Invoke();
        }

        /// <summary>
        /// Fires once per property assignment and does not say which property changed.
        /// </summary>
        public event Action StylesChangedAction;

    }
}
