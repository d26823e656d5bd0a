/*
 * Groups three Style objects, each created with its default constructor, so none is null unless a
 * caller replaces it.
 */
using BrideBex.Common.Allplan.Styling;
using System.ComponentModel;

namespace RENRATIA.Ixvivio.Model
{
    public class StylesModel : INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        public Style BetonStyle { get; set; } = new Style();

        public Style BewehrungsStyle { get; set; } = new Style();

        public Style EinbauteileStyle { get; set; } = new Style();

        #endregion Properties
    }
}
