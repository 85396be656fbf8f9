/*
 * Checks the logger model built from the Excel logger catalogue. It covers which rows become
 * events, how each event takes its NAMUR settings from its group or its own row, and the lists of
 * configurable and fixed NAMUR groups. At the end it loads the same workbook from an open stream
 * under a file name with an upper-case extension, and it requires that model to equal the shared
 * one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JALDETO.Metamodel.Enum;
using Xunit;

namespace TwoWireTools.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void EventsTakeTheNamurSettingsOfTheirGroupOrTheirOwnRow()
        {
            var model = Catalogues.Excel.Value.Logger.LoggerMetaModel;
            // "Old event" is configured OFF and "Odd event" has an unknown update mode.
            Assert.Equal(new[] { "Sensor broken", "Config changed", "Temperature high" }, model.Events.Select(e => e.Label));
            // Ids are consecutive from 0 over the three events that remain.
            Assert.Equal(new uint[] { 0, 1, 2 }, model.Events.Select(e => e.Id));
            Assert.Equal(new[] { "Sensor Fault" }, model.GroupsByLabel.Keys);

            var broken = model.Events[0];
            // Sensor broken takes its NAMUR data from the fixed group F_Sensor, with group 1,
            // event 2 and persistent storage; 1u and 2u are uint so they equal the boxed fields.
            Assert.Equal(new object[] { NamurRelevance.Enable, "F_Sensor", 1u, 2u, "CLOG_SEV_SENSOR_FAULT", true },
                new object[] { broken.NamurRelevance, broken.NamurGroupsFixedLevel, broken.GroupNo, broken.EventNo, broken.SymbolGlobalSingle, broken.PersistentStorage });
            var changed = model.Events[1];
            // Config changed has NAMUR relevance disabled and carries the dummy severity symbol.
            Assert.Equal(new object[] { Configuration.Debug, RLogMode.Repetitive, NamurRelevance.Disable, "CLOG_SEV_DUMMY" },
                new object[] { changed.Configuration, changed.UpdateMode, changed.NamurRelevance, changed.SymbolGlobalSingle });
            var hot = model.Events[2];
            // Temperature high names a configurable-level group and a display message of its own.
            Assert.Equal(new object[] { RLogMode.Differential, "C_Temp", 2u, 1u, "CLOG_SEV_TEMP_HIGH", "Too hot" },
                new object[] { hot.UpdateMode, hot.NamurGroupsConfigurableLevel, hot.GroupNo, hot.EventNo, hot.SymbolGlobalSingle, hot.DisplayMessage });

            // Each group is rendered as "id label message", so order and all three fields are
            // checked in one comparison.
            Assert.Equal(new[] { "1 C_Press Pressure", "2 C_Temp Temperature" }, model.ConfigNamurGroups.Select(g => g.Id + " " + g.Label + " " + g.DisplayMessage));
            // The fixed group shows its label again as its display message.
            Assert.Equal(new[] { "0 F_Sensor F_Sensor" }, model.FixedNamurGroups.Select(g => g.Id + " " + g.Label + " " + g.DisplayMessage));

            // The same workbook under a file name with an upper-case extension.
            using (var stream = File.OpenRead(DmMetaModelTests.Data("LoggerCatalogue.xlsx")))
            {
                // The stream is paired with a name whose extension differs only in case, and
                // Assert.Equal compares the whole models by value, so the upper-case name must
                // load as the same workbook.
                Assert.Equal(model, new LoggerMetaModelExt(new List<Stream> { stream }, false, new List<string> { "LoggerCatalogue.XLSX" }, 0).LoggerMetaModel);
            }
        }
    }
}
