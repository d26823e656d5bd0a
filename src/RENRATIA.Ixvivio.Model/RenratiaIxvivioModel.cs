/*
 * Holds the state shared with a view: measurements, selection flags, a result path, styles, a
 * translation and callbacks supplied from outside. Beyond plain properties, it keeps ProductName
 * as a list of level-tagged parts, which AddProductNamePart inserts or overwrites and
 * CleanProductName empties.
 */
using BrideBex.Common.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RENRATIA.Ixvivio.Model
{
    public class RenratiaIxvivioModel : INotifyPropertyChanged
    {
        #region Properties

        public StylesModel Styles { get; set; } = new StylesModel();

        
        public double Distance { get; set; }
        
        public double Length { get; set; }
        
        public double DimensionA { get; set; }
        
        public double DimensionB { get; set; }
        
        public double DimensionC { get; set; }
        
        public string ResultPath { get; set; } = "";
        
        public bool IsPodestLagerSelected { get; set; } = false;
        public bool IsTreppenLagerSelected { get; set; } = false;
        public bool IsTreppenZubehoerLagerSelected { get; set; } = false;

        public bool IsLFormSelected { get; set; } = false;
        public bool IsZFormSelected { get; set; } = false;
        public bool IsUFormSelected { get; set; } = false;
        public bool IsIsotresiSelected { get; set; } = false;
        
        public object WpfInitObject { get; set; }
        
        public Func<string, string> SelectTexture { get; set; }
        
        public Translation CurrentTranslation { get; set; } = new Translation();

        public Action Unloading { get; set; }
        
        public Action Loaded { get; set; }

        /// <summary>
        /// Each entry holds a "Value" string and a "Level" int; list order is insertion order, not
        /// level order.
        /// </summary>
        public List<Dictionary<string, object>> ProductName { get; set; } = new List<Dictionary<string, object>>();
        
        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// Strips apostrophes and commas, then overwrites the Value of the first entry whose Level
        /// matches, keeping its position, or else appends a new entry; for example, "A,B'" at level
        /// 2 is stored as "AB". A null value throws on Replace, and any entry without an int
        /// "Level" makes the lookup throw.
        /// </summary>
        public void AddProductNamePart(string value, int level)
        {
            Dictionary<string, object> part = ProductName.FirstOrDefault(d => ((int)d["Level"]).Equals(level));
            value = value.Replace("'","").Replace(",","");

            if (part != null)
            {
                part["Value"] = value;
            }
            else
            {
                ProductName.Add(new Dictionary<string, object>()
                {
                    {"Value", value },
                    {"Level", level }
                });
            }
        }

        public void CleanProductName()
        {
            ProductName.Clear();
        }

        #endregion Methods
    }
}
