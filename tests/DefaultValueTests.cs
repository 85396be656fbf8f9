using System.Linq;
using Xunit;

namespace TwoWireTools.Tests
{
    public class DefaultValueTests
    {
        [Fact]
        public void VariantsByNameTakeTheirColumnOrTheCatalogueDefault()
        {
            var byName = Catalogues.Excel.Value.DefaultValue.DefaultValueMetaModel.DefaultValuesByName;
            Assert.Equal(new[] { "Lin2", "Lin5" }, byName.Keys);
            // Listed parameters take the variant's column, the other GPD parameters their catalogue
            // default; the copy protected parameter 5 and the struct parameter 6 have none.
            Assert.Equal(new[] { "1 Off", "2 2.5", "3 10", "4 1, 2, 3, 4", "11 97, 98", "7 1" }, byName["Lin2"].DefaultValues_.Select(v => v.Id + " " + v.ActualValue));
            Assert.Equal(new[] { "1 On", "2 5", "3 16", "4 1, 2, 3, 4", "11 97, 98", "7 2" }, byName["Lin5"].DefaultValues_.Select(v => v.Id + " " + v.ActualValue));
        }
    }
}
