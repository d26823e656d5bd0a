/*
 * Checks the style kept for each element group. Every assignment raises PropertyChanged with the
 * property's name, then StylesChangedAction. ModelHelper.Update copies a stored style onto the
 * live one through its setters, so the live style raises its own notifications. A null stored
 * style leaves the live one unchanged.
 */
using System.Collections.Generic;
using BrideBex.Common.Allplan.Styling;
using BrideBex.Common.Model;
using Xunit;

namespace RENRATIA.Ixvivio.Tests
{
    public class StylingTests
    {
        [Fact]
        public void EachAssignmentRaisesPropertyChangedThenStylesChanged()
        {
            var style = new Style();
            var events = new List<string>();
            style.PropertyChanged += (s, e) => events.Add(e.PropertyName);
            style.StylesChangedAction += () => events.Add("changed");

            style.Pen = 1;
            style.Texture = "wood";

            Assert.Equal(new[] { "Pen", "changed", "Texture", "changed" }, events);
        }

        [Fact]
        public void UpdateCopiesTheStoredStyleOntoTheLiveOne()
        {
            var live = new Style();
            var changed = new List<string>();
            live.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Every readable and writable property is copied, not just the ones set here.
            ModelHelper<Style>.Update(live, new Style(color: 5, pen: 3, texture: "tex") { PenByLayer = true });

            Assert.Equal((5, 3, true, "tex"), (live.Color, live.Pen, live.PenByLayer, live.Texture));
            // Contains is used because Update assigns every copied property, not only Texture.
            Assert.Contains("Texture", changed);
        }

        [Fact]
        public void UpdateWithNothingStoredKeepsTheLiveStyle()
        {
            var live = new Style(color: 7);

            ModelHelper<Style>.Update(live, null);

            Assert.Equal(7, live.Color);
        }
    }
}
