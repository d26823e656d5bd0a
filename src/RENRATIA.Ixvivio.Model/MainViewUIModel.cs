using System.ComponentModel;

namespace RENRATIA.Ixvivio.Model
{
    /// <summary>
    /// Min/max bounds for the matching RenratiaIxvivioModel values. Nothing here checks that a Min
    /// stays at or below its Max.
    /// </summary>
    public class MainViewUIModel : INotifyPropertyChanged
    {
        #region Properties

        public string ScanPath { get; set; }


        public double DistanceMin { get; set; }

        public double DistanceMax { get; set; }

        public double LengthMin { get; set; }

        public double LengthMax { get; set; }

        public double DimensionMinA { get; set; }

        public double DimensionMaxA { get; set; }
        public double DimensionMinB { get; set; }

        public double DimensionMaxB { get; set; }

        public double DimensionMinC { get; set; }

        public double DimensionMaxC { get; set; }

        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events
    }
}
