/*
 * Checks two rules of the result model. A product name part replaces any earlier part on the same
 * level, and its value loses commas and apostrophes. A single assignment raises exactly one
 * notification, carrying that property's name.
 */
using System.Collections.Generic;
using System.Linq;
using RENRATIA.Ixvivio.Model;
using Xunit;

namespace RENRATIA.Ixvivio.Tests
{
    public class ModelTests
    {
        [Fact]
        public void AddProductNamePartKeepsOnePartPerLevel()
        {
            var model = new RenratiaIxvivioModel();

            model.AddProductNamePart("Treppe", 0);
            model.AddProductNamePart("1'000", 1);
            model.AddProductNamePart("L,Form", 0);

            // Level 0 is listed before level 1 although it was set last.
            Assert.Equal(new[] { ("LForm", 0), ("1000", 1) },
                model.ProductName.Select(p => ((string)p["Value"], (int)p["Level"])));
        }

        [Fact]
        public void AssigningAValueNotifies()
        {
            var model = new RenratiaIxvivioModel();
            var changed = new List<string>();
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            model.Distance = 12.5;

            Assert.Equal(new[] { nameof(RenratiaIxvivioModel.Distance) }, changed);
        }
    }
}
