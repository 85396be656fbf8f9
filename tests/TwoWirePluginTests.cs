/*
 * Drives the two-wire analyser plug-in through the example host. Each text line is turned into a
 * telegram by Host.Telegram and then into display text by Host.Analyse, after the constructor has
 * initialised the plug-in with the database catalogue. The tests cover loading each catalogue
 * kind, broadcasts, acyclic responses with their fragment, object, DM, BM and LOG layers, the log
 * history tooltip and the version text. The last test records telegrams through GdcWrapper
 * monitoring. It then writes, reads and fetches log data over the host's request path, and finally
 * checks that requests time out after a failed vInit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Host = PluginHost.Program;

namespace TwoWireTools.Tests
{
    // The plug-in as the example host joins it; GdcWrapper's requests go through Gdc.Instance and the USB driver stand-in.
    [Collection("Gdc")]
    public class TwoWirePluginTests
    {
        /// <summary>
        /// A log event response; the monitoring test also feeds it in and expects it not to be
        /// kept.
        /// </summary>
        const string LogEvent = "TELEGRAM_ACYCLIC_RESPONSE 100 10 21 010401001400A00FA00F00010100002A00000002000000";
        /// <summary>
        /// A log history response; the tooltip test cuts its last two hex characters, one byte, to
        /// make the size invalid.
        /// </summary>
        const string LogHistory = "TELEGRAM_ACYCLIC_RESPONSE 100 10 22 010401002D008B118B1100020000000801E80300002A0000000200000002002000D00700000000000001000000";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from the database
        /// catalogue even after an earlier test loaded the Excel one or failed a load.
        /// </summary>
        public TwoWirePluginTests()
        {
            TwoWirePlugin.vInit(Catalogues.Db.Value.Location);
        }

        static string Analyse(string line, bool tooltip = false)
        {
            // Host.Telegram builds the IntPtr telegram that Analyse reads; tooltip selects the
            // long multi-line form instead of the one-line summary.
            return Host.Analyse(Host.Telegram(line), tooltip);
        }

        [Fact]
        public void VInitLoadsACatalogueZipOrDbAndNamesTheModelThatIsInvalid()
        {
            Assert.Equal("Read GpdDev.gain", Analyse("TELEGRAM_BROADCAST 1002 0 C0"));
            TwoWirePlugin.vInit(Catalogues.Excel.Value.Location);
            // After switching to the Excel catalogue the same broadcast gives the same text, so
            // both loaders must feed the analyser equally.
            Assert.Equal("Read GpdDev.gain", Analyse("TELEGRAM_BROADCAST 1002 0 C0"));
            // The zip carries HmiMenustructureBad.xlsx, so the load throws and the message names
            // the HMI model.
            var e = Assert.Throws<Exception>(() => TwoWirePlugin.vInit(Catalogues.Zip("DataCatalogue.xlsx", "LoggerCatalogue.xlsx", "HmiMenustructureBad.xlsx")));
            Assert.Equal("HmiMetaModel is invalid", e.Message);
        }

        [Fact]
        public void BroadcastsNameTheParameterFunctionOrFixedTextAndFlagAWrongPayloadSize()
        {
            Assert.Equal("Write GpdDev.gain = 1.5", Analyse("TELEGRAM_BROADCAST 1002 0 C1 0000C03F"));
            // The same write with two payload bytes keeps the parameter name and puts the size
            // error where the value would be.
            Assert.Equal("Write GpdDev.gain = ERROR: Invalid payload size. Expected size is 4 Byte. [FAILURE]", Analyse("TELEGRAM_BROADCAST 1002 0 C1 0000"));
            Assert.Equal("Reset Device (vResetDevice)", Analyse("TELEGRAM_BROADCAST 3001 0 C1 01"));
            Assert.Equal("Open edit session", Analyse("TELEGRAM_BROADCAST 4354 0 C1"));
            Assert.Equal("Set login role", Analyse("TELEGRAM_BROADCAST 4391 0 C1 03000000"));
            Assert.Equal("Set login role ERROR: Invalid payload size. Expected size is 4 Byte. [FAILURE]", Analyse("TELEGRAM_BROADCAST 4391 0 C1 03"));
            // An object the database does not know, and a read of a function, give an empty line.
            Assert.Equal("", Analyse("TELEGRAM_BROADCAST 999 0 C1 01"));
            // The write of 4354 at the line above gives text, while this C0 read of the same
            // function gives an empty line.
            Assert.Equal("", Analyse("TELEGRAM_BROADCAST 4354 0 C0"));
        }

        [Fact]
        public void RepliesShowTheDelayedResponseTheLoadProgressAndTheLayersOfAFragmentedObject()
        {
            // Each response text starts with the delayed-response status, and failures end with
            // [FAILURE].
            Assert.Equal("FINAL_DONE, GpdDev.count = 5", Analyse("TELEGRAM_ACYCLIC_RESPONSE 1000 0 0A 41000500"));
            Assert.Equal("ERROR_NOT_SUPPORTED, DM: DmRes_CheckFailed [FAILURE]", Analyse("TELEGRAM_ACYCLIC_RESPONSE 1002 0 0A 88000E"));
            // One more payload byte than the response above adds the name of the failing check
            // cluster.
            Assert.Equal("ERROR_NOT_SUPPORTED, DM: DmRes_CheckFailed, check cluster Limits [FAILURE]", Analyse("TELEGRAM_ACYCLIC_RESPONSE 4355 0 0A 88000E01"));
            // Object 32256 is shown as the load progress of the main node.
            Assert.Equal("Load (Main): 50%", Analyse("TELEGRAM_ACYCLIC_RESPONSE 32256 0 00 32"));
            // Fragmented telegrams are printed layer by layer: the fragment header, the object
            // header, then the DM, BM or LOG layer with its fields.
            Assert.Equal("(Sens -> Main) #FRAG#: 1, Sens, 1, 16; #OBJ#: 1791, 1791, 0; #DM#: DmpTelegram_DataPush, 3, DmNvramInstance_CN, GpdDev, 4",
                Analyse("TELEGRAM_ACYCLIC_RESPONSE 100 10 21 010401001000FF06FF0600000300000004"));
            Assert.Equal("(Sens -> Main) #FRAG#: 1, Sens, 1, 8; #OBJ#: 1300, 1300, 0; #BM#: BM_EVENT_ID_USER_OK",
                Analyse("TELEGRAM_ACYCLIC_RESPONSE 100 10 21 010401000800140514050006"));
            Assert.Equal("(Sens -> Main) #FRAG#: 1, Sens, 1, 20; #OBJ#: 4000, 4000, 0; #LOG#: 1, True, CLOG_EV_SENSOR_BROKEN, 42, NodeID_Sens [FAILURE]", Analyse(LogEvent));
            // A history response shows only a one-line summary; its entries appear in the tooltip.
            Assert.EndsWith("#LOG#: : #### History of events 101-110 contains 2 entries ####", Analyse(LogHistory));
        }

        [Fact]
        public void LogHistoryTooltipShowsEachEntry()
        {
            string tooltip = Analyse(LogHistory, true);
            Assert.Contains("LOG Entry 101:" + Environment.NewLine + "    tEventNumber: CLOG_EV_SENSOR_BROKEN", tooltip);
            Assert.Contains("LOG Entry 102:" + Environment.NewLine + "    tEventNumber: CLOG_EV_TEMP_HIGH", tooltip);
            Assert.Contains("    u32TimeStamp: 2000" + Environment.NewLine + "    u32SpecificNumber: 0" + Environment.NewLine + "    tProducerMcu: NodeID_Main", tooltip);
            // the telegram size is FRAG and OBJ header, u16, whole entries: one byte short is refused
            Assert.EndsWith("#LOG#: : History size is invalid", Analyse(LogHistory.Substring(0, LogHistory.Length - 2)));
        }

        [Fact]
        public void GetVersionNamesTheDatabaseLoadedByPath()
        {
            // The version text ends with the name of the database the constructor loaded.
            Assert.EndsWith(" Loaded Database: device", TwoWirePlugin.GetVersion());
        }

        [Fact]
        public async Task GdcWrapperCarriesTheDmAndLoggerRequestsThroughTheHostsRequestFunctionAndKeepsTheRequestsSeen()
        {
            GdcWrapper.vStartMonitoring();
            foreach (string line in new[] { "TELEGRAM_BROADCAST 1002 0 C0", LogEvent, "TELEGRAM_ACYCLIC_REQUEST 1002 0 C0" })
            {
                IntPtr telegram = Host.Telegram(line);
                GdcWrapper.vUpdate(ref telegram);
            }
            GdcWrapper.vStopMonitoring();
            // Monitoring keeps the broadcast and the request but not the log event response fed in
            // between them.
            Assert.Equal(new[] { "TELEGRAM_BROADCAST 1002", "TELEGRAM_ACYCLIC_REQUEST 1002" }, GdcWrapper.tGetMonitoredTelegrams().Select(t => t.type + " " + t.objectNo));

            // From here requests go through the host's request function; the finally block
            // releases the adapter so later tests in the Gdc collection do not find it held.
            Host.InitGdcWrapper();
            try
            {
                DmMetaModelExt dm = DmLayer.dmMetaModel;
                var gain = dm.ParameterMetaModel.ParametersById[2];
                DmParameterExport export = ParameterExt.GetExport(dm, gain);
                // The raw value comes from text with no enum map (null); it is written inside an
                // edit session and read back as the same text.
                export.bRawValue = dm.GetRawValue(gain, "7.5", null);
                Assert.True(await DmLayer.boOpenEditSession());
                Assert.True(await DmLayer.tWriteDmParameters(new List<DmParameterExport> { export }));
                Assert.Equal("7.5", (await DmLayer.tReadDmParameters(new List<JALDETO.Metamodel.Parameter.Parameter> { gain })).Single().sActualValue);

                // The stand-in device answers a read with what was written to the same object and sub: a history of
                // 7 entries (events 0-6) in pages of five as sub 0 and 1 of 4491, event 0 active.
                await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4493, 0, 193, new byte[] { 7, 0 });
                // Range gives i = 0-4 for page 0 and 5-6 for page 1, and each i yields one
                // sixteen-byte entry starting with i.
                for (int page = 0; page < 2; page++)
                    await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4491, page, 193,
                        Enumerable.Range(page * 5, page == 0 ? 5 : 2).SelectMany(i => new byte[] { (byte)i, 0, 0x20, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 }).ToArray());
                await GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4488, 0, 193, new byte[] { 0x80 });
                // The seven written entries come back in order across both pages.
                Assert.Equal(new ushort[] { 0, 1, 2, 3, 4, 5, 6 }, (await LoggerLayer.tGetLogHistoryEntries()).Select(e => e.tEventNumber));
                Assert.Equal(new[] { "Sensor broken" }, (await LoggerLayer.abGetActiveLogEvents()).Select(e => e.Label));
                Assert.True(await LoggerLayer.boResetLogHistory());

                // after a vInit whose DM model is invalid the answer is dropped: the request ends with a timeout
                Assert.Throws<Exception>(() => TwoWirePlugin.vInit(Catalogues.Zip("DataCatalogueBad.xlsx", "LoggerCatalogue.xlsx", "HmiMenustructure.xlsx")));
                // This read is sent with no payload; its answer is dropped, so the request can
                // only end with its own timeout.
                Task<AcyclicResponse> lost = GdcWrapper.boGdcRequest(AcyclicRequestType.STANDARD_REQUEST, 4493, 0, 192);
                // Racing against 15 seconds stops the test from hanging while still requiring the
                // 5000 ms timeout to fire first.
                Assert.Same(lost, await Task.WhenAny(lost, Task.Delay(15000)));
                Assert.StartsWith("Timeout (5000 ms)", (await Assert.ThrowsAsync<Exception>(() => lost)).Message);
            }
            finally
            {
                // Releasing in finally frees the adapter even when an assertion above fails.
                Gdc.Instance.ReleaseAdapter();
            }
        }
    }
}
