/*
 * Checks the HMI model loaded from the shared Excel catalogue: the ordered menu entries, the map
 * from parameter id to menu entry, and the translation dictionaries keyed by text reference and by
 * id. The second test runs the enum translations against both the Excel and the database load. It
 * turns a raw payload into its translated text with GetActualValue, and turns a text back into its
 * payload with GetRawValue and the reverse map.
 */
using System.Linq;
using Google.Protobuf.Collections;
using Xunit;

namespace TwoWireTools.Tests
{
    public class HmiTests
    {
        [Fact]
        public void ExcelCatalogueGivesHmiEntriesRefsAndBothTranslationDictionaries()
        {
            HmiMetaModelExt hmi = Catalogues.Excel.Value.Hmi;
            var entries = hmi.GetHmiEntries();
            // Keys are compared in sequence, so the dictionary must keep the workbook's row order;
            // the second key holds a newline and the row's further text.
            Assert.Equal(new[] { "Setup", "Setup/Mode\nMode of the device", "Setup/Gain", "Action/Reset", "Display/Level" }, entries.Keys);
            HmiEntry level = entries["Display/Level"];
            // Boxing the five fields into object arrays compares them in one call; the literals 5u
            // and (byte)2 must match the field types, since a boxed int 5 does not equal a boxed
            // uint 5.
            Assert.Equal(new object[] { "M2.1", 5u, "Enum View", (byte)2, "Level" },
                new object[] { level.menuReference, level.elementReference, level.type, level.menuLevel, level.menuText });
            // The first summary line of each row with a parameter id; action entries are left out.
            Assert.Equal(new MapField<uint, string> { { 1, "Setup/Mode" }, { 2, "Setup/Gain" }, { 8, "Display/Level" } },
                hmi.TranslationMetaModel.HmiRefsById);

            var byReference = hmi.GetTranslationDictionary();
            // A reference given again, in a later row or twice in one list, keeps its first translation.
            Assert.Equal(new[] { "TXT_SETUP", "TXT_SETUP2", "Mode", "TXT_GAIN" }, byReference.Keys);
            // Each reference maps to a dictionary keyed by language name, whose entries carry a
            // short and a full text.
            Assert.Equal("Betriebsmodus", byReference["Mode"]["LANGUAGE_GERMAN"].fullText);
            Assert.Equal("Setup", byReference["TXT_SETUP2"]["LANGUAGE_ENGLISH"].shortText);
            Assert.Equal("Gain of the signal", byReference["TXT_GAIN"]["LANGUAGE_ENGLISH"].fullText);
            var byId = hmi.GetTranslationDictionaryById();
            // Three id keys against four reference keys: the by-id dictionary holds fewer entries
            // than the by-reference one.
            Assert.Equal(new uint[] { 0, 1, 2 }, byId.Keys);
            // Assert.Equal compares the two inner dictionaries by content, so id 1 must carry
            // exactly the translations of reference Mode.
            Assert.Equal(byReference["Mode"], byId[1]);
        }

        [Fact]
        public void EnumTranslationsTurnPayloadsIntoTextAndBackAfterEitherLoad()
        {
            // The same checks run for each load, so the Excel and database loaders must give equal
            // translations.
            foreach (Catalogues c in new[] { Catalogues.Excel.Value, Catalogues.Db.Value })
            {
                var translation = c.Hmi.TranslationMetaModel;
                var mode = c.Dm.ParameterMetaModel.ParametersById[1];
                Assert.Equal("Automatic", c.Dm.GetActualValue(mode, new byte[] { 3 }, translation.TranslatedEnumById));
                // The reverse map goes from text to payload: "Switched off" becomes the single
                // byte 0.
                Assert.Equal(new byte[] { 0 }, c.Dm.GetRawValue(mode, "Switched off", translation.TranslatedEnumByIdRev));
                // Parameter 8 takes a two-byte payload, which must also resolve to its enum text.
                Assert.Equal("Level on", c.Dm.GetActualValue(c.Dm.ParameterMetaModel.ParametersById[8], new byte[] { 2, 0 }, translation.TranslatedEnumById));
            }
        }
    }
}
