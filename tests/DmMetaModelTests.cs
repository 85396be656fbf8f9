/*
 * Exercises the meta model classes built from a data catalogue; the system model is always built
 * first and handed to the DmMetaModelExt and FunctionMetaModelExt, which take it as an argument. A
 * lazily built set of the three models from the Excel catalogue zip is shared by the tests as the
 * reference; other tests export it to .bin and JSON files, reload it through a database zip or the
 * stream constructors, and compare the result message by message. The remaining tests check how
 * parameter payloads become text and back, how raw default values become export text and how
 * exports validate, locale-independent parsing of catalogue rows, remote function lookup, and how
 * catalogue mistakes leave a model invalid with a logged reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Google.Protobuf.Collections;
using JALDETO.Metamodel.Translation;
using TwoWireTools;
using Xunit;

namespace TwoWireTools.Tests
{
    public class DmMetaModelTests
    {
        /// <summary>
        /// Holds one set of the three models. The path constructor builds the system model first
        /// because both other constructors need it; the empty constructor lets a test fill the
        /// fields from its own streams.
        /// </summary>
        public class Models
        {
            public SystemMetaModelExt System;
            public DmMetaModelExt Dm;
            public FunctionMetaModelExt Function;

            public Models()
            {
            }

            public Models(string path)
            {
                System = new SystemMetaModelExt(Database.GetSystemMetaModelStreams(path));
                Dm = new DmMetaModelExt(Database.GetDmMetaModelStreams(path), System);
                Function = new FunctionMetaModelExt(Database.GetFunctionMetaModelStreams(path), System);
            }
        }

        /// <summary>
        /// Static and lazy, so the Excel catalogue is parsed once on first use and every test in
        /// the class reads the same instance.
        /// </summary>
        private static readonly Lazy<Models> excel = new Lazy<Models>(() => new Models(Catalogues.Zip("DataCatalogue.xlsx")));

        /// <summary>
        /// Each call gives a new GUID-named folder under the temp path, so exports of different
        /// tests never share files.
        /// </summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Catalogue files are looked up in a data folder under the test run's base directory.
        /// </summary>
        public static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// All three exports take paths that CommonHelper derives from the base name x inside dir,
        /// so they land in one folder; only the .bin files are returned, and the JSON files written
        /// next to them are left out of the list.
        /// </summary>
        private static List<string> Export(Models models, string dir)
        {
            models.System.ExportMetaModel(CommonHelper.GetSystemMetaModelProtoFilePaths(Path.Combine(dir, "x")));
            models.Dm.ExportMetaModel(CommonHelper.GetDmMetaModelProtoFilePaths(Path.Combine(dir, "x")));
            models.Function.ExportMetaModel(CommonHelper.GetRemoteFunctionMetaModelProtoFilePaths(Path.Combine(dir, "x")));
            return Directory.GetFiles(dir, "*.bin").ToList();
        }

        /// <summary>
        /// Finds a parameter of the shared Excel models in two steps: MappingGdcToId turns the
        /// given number into the parameter id, which then keys ParametersById.
        /// </summary>
        private static JALDETO.Metamodel.Parameter.Parameter Param(uint gdc)
        {
            var dm = excel.Value.Dm;
            return dm.ParameterMetaModel.ParametersById[dm.ParameterMetaModel.MappingGdcToId[gdc]];
        }

        /// <summary>
        /// The actual set must report IsValid for all three models before its messages are compared
        /// with Assert.Equal, so a field lost or changed in a round trip fails the test.
        /// </summary>
        private static void AssertEqual(Models expected, Models actual)
        {
            Assert.True(actual.System.IsValid && actual.Dm.IsValid && actual.Function.IsValid);
            Assert.Equal(expected.System.SystemMetaModel, actual.System.SystemMetaModel);
            Assert.Equal(expected.Dm.ComponentMetaModel, actual.Dm.ComponentMetaModel);
            Assert.Equal(expected.Dm.EnumMetaModel, actual.Dm.EnumMetaModel);
            Assert.Equal(expected.Dm.ParameterMetaModel, actual.Dm.ParameterMetaModel);
            Assert.Equal(expected.Function.FunctionMetaModel, actual.Function.FunctionMetaModel);
        }

        [Fact]
        public void ExcelCatalogueZipBuildsSystemDmAndFunctionModels()
        {
            Models m = excel.Value;
            Assert.True(m.System.IsValid && m.Dm.IsValid && m.Function.IsValid);
            // Two system nodes, Main and Sens, are the ones the device variable and remote
            // function tests refer to.
            Assert.Equal(new[] { "Main", "Sens" }, m.System.SystemMetaModel.SystemNodes.Keys);
            Assert.True(m.System.SystemMetaModel.IsSafe);
            Assert.Equal("CG42", m.System.SystemMetaModel.CgNumber);
            Assert.Equal(4, m.Dm.ComponentMetaModel.BlocksById.Count);
            Assert.Equal(new[] { "Dev", "Meas" }, m.Dm.ComponentMetaModel.ComponentById.Values.Select(x => x.LabelShort));
            Assert.Equal(new[] { "Mode_t", "Units_t" }, m.Dm.EnumMetaModel.Enums.Keys);
            // The planned parameter is left out; "auto" takes the first GPD number of the master.
            Assert.Equal(11, m.Dm.ParameterMetaModel.ParametersById.Count);
            Assert.Equal(3u, m.Dm.ParameterMetaModel.MappingGdcToId[1000]);
            // The array default is given as hex bytes separated by spaces.
            Assert.Equal("01 02 03 04", Param(1004).DefaultValueNum);
            // A byte array default may be written as quoted characters.
            Assert.Equal("61 62", Param(1007).DefaultValueNum);
            // GetDmDepEdges yields uint pairs in a fixed order; here both start at 2.
            Assert.Equal(new[] { Tuple.Create(2u, 3u), Tuple.Create(2u, 4u) }, m.Dm.GetDmDepEdges());
            Assert.Equal("CG42", m.Dm.GetLayoutId());
            Assert.Equal("TestDevice", m.Dm.GetDeviceName());
        }

        [Fact]
        public void DatabaseOfExportedBinFilesLoadsEqualModels()
        {
            string dir = NewDir();
            string db = Path.Combine(dir, "device.db");
            List<string> bins = Export(excel.Value, Path.Combine(dir, "bin"));
            // Bins are stored at the archive root under their own file names, the layout the
            // database loaders read back through the path constructor of Models.
            using (var archive = ZipFile.Open(db, ZipArchiveMode.Create))
            {
                foreach (string bin in bins)
                    archive.CreateEntryFromFile(bin, Path.GetFileName(bin));
            }

            // Models loaded from the zip of exported bins must equal those built from Excel, so
            // the .bin export keeps everything the loaders read.
            AssertEqual(excel.Value, new Models(db));
        }

        [Fact]
        public void ExportWritesBinAndJsonThatLoadBackEqualThroughTheFileConstructors()
        {
            string dir = NewDir();
            Export(excel.Value, dir);
            Assert.Contains("\"Mode_t\"", File.ReadAllText(Path.Combine(dir, "Enum.json")));
            Assert.Contains("Master_vResetDevice", File.ReadAllText(Path.Combine(dir, "RemoteFunction.json")));

            // Each call opens fresh read streams for one list of paths; the same path list is
            // passed again so the constructor knows the file names.
            Func<List<string>, List<Stream>> open = paths => paths.Select(p => (Stream)File.OpenRead(p)).ToList();
            var system = CommonHelper.GetSystemMetaModelProtoFilePaths(Path.Combine(dir, "x"));
            var dm = CommonHelper.GetDmMetaModelProtoFilePaths(Path.Combine(dir, "x"));
            var function = CommonHelper.GetRemoteFunctionMetaModelProtoFilePaths(Path.Combine(dir, "x"));
            var loaded = new Models();
            // true marks the streams as proto (.bin) files, and 7 is the revision that reappears
            // as SVN revision 7 in GetReferenceString below.
            loaded.System = new SystemMetaModelExt(open(system), true, system, 7);
            loaded.Dm = new DmMetaModelExt(open(dm), true, loaded.System, dm, 7);
            loaded.Function = new FunctionMetaModelExt(open(function), true, loaded.System, function, 7);

            AssertEqual(excel.Value, loaded);
            Assert.Equal("Component.bin SVN revision 7", loaded.Dm.GetReferenceString());
        }

        [Fact]
        public void GetActualValueAndGetRawValueTurnPayloadsIntoTextAndBack()
        {
            var dm = excel.Value.Dm;
            // Both maps hold one entry under key 1: translated turns the enum name Auto into the
            // display text Automatic, reverse maps the display text back before encoding.
            var translated = new MapField<uint, Translation> { { 1, new Translation { Translation_ = { { "Auto", "Automatic" } } } } };
            var reverse = new MapField<uint, Translation> { { 1, new Translation { Translation_ = { { "Automatic", "Auto" } } } } };
            // Each case pairs a payload with its text so one loop checks both directions. Numbers
            // are little-endian, so 0x34, 0x12 is 0x1234 = 4660; strings and chars come back in
            // double quotes, byte arrays as a comma-separated list, a one-byte bool as True.
            var cases = new Dictionary<uint, Tuple<byte[], string>>
            {
                { 1002, Tuple.Create(BitConverter.GetBytes(1.5f), "1.5") },
                { 1000, Tuple.Create(new byte[] { 0x34, 0x12 }, "4660") },
                { 2001, Tuple.Create(BitConverter.GetBytes(-5), "-5") },
                { 1001, Tuple.Create(new byte[] { 3 }, "Auto") },
                { 2002, Tuple.Create(new byte[] { 2, 0 }, "On") },
                { 1004, Tuple.Create(new byte[] { 1, 2, 3, 250 }, "1, 2, 3, 250") },
                { 1005, Tuple.Create(Encoding.ASCII.GetBytes("AB-1"), "\"AB-1\"") },
                { 2003, Tuple.Create(new byte[] { 1 }, "True") },
                { 2004, Tuple.Create(new byte[] { 0x41 }, "\"A\"") },
            };
            foreach (var c in cases)
            {
                // A null translation map means names are used as they stand; the text from
                // GetActualValue must encode back to exactly the original bytes.
                Assert.Equal(c.Value.Item2, dm.GetActualValue(Param(c.Key), c.Value.Item1));
                Assert.Equal(c.Value.Item1, dm.GetRawValue(Param(c.Key), c.Value.Item2, null));
            }

            Assert.Equal("Automatic", dm.GetActualValue(Param(1001), new byte[] { 3 }, translated));
            Assert.Equal(new byte[] { 3 }, dm.GetRawValue(Param(1001), "Automatic", reverse));
            // Off is left out by the range Mode_t{On, Auto}; the array keeps its length.
            Assert.Equal("unknown enum entry", dm.GetActualValue(Param(2002), new byte[] { 0, 0 }));
            // A payload of the wrong size gives an error text instead of an exception: the
            // four-element array needs 4 bytes and gets 3.
            Assert.Equal("ERROR: Invalid payload size. Expected size is 4 Byte.", dm.GetActualValue(Param(1004), new byte[3]));
            // Symbolic limits are accepted as text: UINT16_MAX gives 65535, stored as 0xFF 0xFF.
            Assert.Equal(new byte[] { 0xFF, 0xFF }, dm.GetRawValue(Param(1000), "UINT16_MAX", null));
            // Hex elements separated by commas parse too, so 0x0A becomes 10.
            Assert.Equal(new byte[] { 1, 2, 10, 0 }, dm.GetRawValue(Param(1004), "0x01,0x02,0x0A,0x00", null));
            // Off lies outside this parameter's enum range, so the reverse conversion throws
            // rather than produce a payload.
            Assert.ThrowsAny<Exception>(() => dm.GetRawValue(Param(2002), "Off", null));
        }

        [Fact]
        public void DefaultValuesConvertToExportTextAndExportsValidate()
        {
            var dm = excel.Value.Dm;
            // The catalogue's raw default text is normalised for export: max becomes 65535 for
            // this two-byte parameter, and 1,5f with a comma decimal and a float suffix becomes
            // 1.5.
            Assert.Equal("0", dm.ConvertDefaultValueFromRaw2Export(Param(1000), Param(1000).DefaultValueRaw));
            Assert.Equal("65535", dm.ConvertDefaultValueFromRaw2Export(Param(1000), "max"));
            Assert.Equal("1, 2, 3, 4", dm.ConvertDefaultValueFromRaw2Export(Param(1004), Param(1004).DefaultValueRaw));
            Assert.Equal("1.5", dm.ConvertDefaultValueFromRaw2Export(Param(1002), "1,5f"));
            // A char default keeps its single quotes.
            Assert.Equal("'A'", dm.ConvertDefaultValueFromRaw2Export(Param(2004), "'A'"));
            // The three-character string default for parameter 1005 throws instead of converting.
            Assert.ThrowsAny<Exception>(() => dm.ConvertDefaultValueFromRaw2Export(Param(1005), "\"ABC\""));

            // GetExport fills the export record from the parameter and its block in the Dm model,
            // with the gdc number narrowed to ushort.
            DmParameterExport export = ParameterExt.GetExport(dm, Param(1002));
            Assert.Equal(new object[] { 2u, "gain", "Dev", "Gpd", (ushort)1002, "float" },
                new object[] { export.u32ParamId, export.sParamName, export.sBlockName, export.sBlockType, export.u16GdcObject, export.sParamType });
            // The actual value must be text the parameter type accepts, so 1.5f fails; the block
            // name must also match the parameter's own block, so Meas in place of Dev fails.
            export.sActualValue = "1.5";
            Assert.True(dm.Validate(export));
            export.sActualValue = "1.5f";
            Assert.False(dm.Validate(export));
            export.sActualValue = "1.5";
            export.sBlockName = "Meas";
            Assert.False(dm.Validate(export));

            // For the string parameter Validate also checks bRawValue against the actual value:
            // the bytes of AB-1 pass, while 0x41 followed by zeros fails.
            DmParameterExport tag = ParameterExt.GetExport(dm, Param(1005));
            tag.sActualValue = "\"AB-1\"";
            tag.bRawValue = Encoding.ASCII.GetBytes("AB-1");
            Assert.True(dm.Validate(tag));
            tag.bRawValue = new byte[] { 0x41, 0, 0, 0 };
            Assert.False(dm.Validate(tag));
        }

        [Fact]
        public void StructParameterPayloadTurnsIntoTextAfterEitherLoad()
        {
            // Point_t is { uint8_t x; int16_t y; }: sequential layout pads x to two bytes.
            byte[] payload = { 1, 0, 0xFE, 0xFF };
            // Read as little-endian: x = 1, one padding byte 0, then y = 0xFFFE, which is -2 as
            // int16.
            Assert.Equal("x: 1, y: -2", excel.Value.Dm.GetActualValue(Param(1006), payload));
            // Two bytes are too few for the padded four-byte struct, so the size error comes back.
            Assert.Equal("ERROR: Invalid payload size. Expected size is 4 Byte.", excel.Value.Dm.GetActualValue(Param(1006), new byte[2]));

            string dir = NewDir();
            Export(excel.Value, dir);
            var paths = CommonHelper.GetDmMetaModelProtoFilePaths(Path.Combine(dir, "x"));
            // Memory copies of the exported files are loaded in place of the Excel rows; id 6 is
            // the struct parameter, and it must still format the same payload after the .bin round
            // trip.
            var dm = new DmMetaModelExt(paths.Select(p => (Stream)new MemoryStream(File.ReadAllBytes(p))).ToList(), true, excel.Value.System, paths, 0);
            var origin = dm.ParameterMetaModel.ParametersById[6];
            // The reloaded Point_t must still carry its struct string, which the formatting below
            // depends on.
            Assert.True(dm.ParameterMetaModel.Structs["Point_t"].StructStringExists());
            Assert.Equal("x: 1, y: -2", dm.GetActualValue(origin, payload));
        }

        [Fact]
        public void CatalogueRowsInTheirUsualFormsParseWhateverTheLocale()
        {
            // de-DE uses a comma as decimal separator, so a parse that followed the current
            // culture would read 1.8 as 18; the original culture is restored in finally so later
            // code on this thread is not affected.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // A trailing comma with spaces after the last enum entry adds no entry.
                var mode = EnumExt.Create(new Dictionary<string, string> { { "sEnumLabel", "Mode_t" }, { "sHeader", "dm_dev_devCfg.h" }, { "sEnumEntries", "Off, On = 2, Auto, " } });
                // The explicit value on On does not drop or reorder entries: all three names are
                // kept in catalogue order.
                Assert.Equal(new[] { "Off", "On", "Auto" }, mode.ValuesByName.Keys);

                var unit = UnitExt.Create(new Dictionary<string, string> { { "sGroupname", "Temperature" }, { "sSymbol", "degF" }, { "sText", "F" },
                    { "sUnitClass", "1" }, { "sUnitCode", "3" }, { "sActive", "x" }, { "sOffset", "-17.5" }, { "sFactor", "1.8" } });
                Assert.Equal(new[] { -17.5, 1.8 }, new[] { unit.Offset, unit.Factor });

                // Six floats of a cyclic data struct are 24 bytes.
                var cyclic = new JALDETO.Metamodel.Parameter.Parameter { DataType = JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct,
                    ParentType = "valCyclicData_t", DefaultValueRaw = "{1.5,0,0,0,0,2}" };
                Assert.Equal("24", ParameterExt_CBM.GetSize(cyclic));
                // Each float member is laid out little-endian: 1.5f is 00 00 C0 3F, 2f is 00 00 00
                // 40, and the four zero members fill the middle.
                Assert.Equal("00 00 C0 3F 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 40", ParameterExt_CBM.GetDefault(cyclic));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // A function without access level is left out (and logged), not the whole function model.
            var function = new Dictionary<string, string> { { "sName", "Self Test" }, { "sStatus", "DM implemented" }, { "sGdcObjectNumber", "3005" },
                { "sGdcObjectSubNumber", "" }, { "sDataType", "void" }, { "sElementName", "void vSelfTest( uint8_t )" }, { "sDescription", "Tests" },
                { "sSender", "Dev" }, { "sNode", "Main" }, { "sAccessLevel", "" }, { "sInclude", "dev.h" } };
            // The row is otherwise complete, so the empty sAccessLevel alone makes
            // GetRemoteFunction return null.
            Assert.Null(FunctionExt.GetRemoteFunction(function));
        }

        [Fact]
        public void RemoteFunctionsAreFoundByNodeNameAndMasterAlias()
        {
            // Here each function is registered as node name plus function name, and those of the
            // Main node also under a Master alias that refers to the same object; the Sens
            // function has no alias.
            var functions = excel.Value.Function.FunctionMetaModel.RemoteFunctionsByName;
            Assert.Equal(new[] { "Main_vResetDevice", "Master_vResetDevice", "Main_SIL_vReset", "Master_SIL_vReset", "Sens_u8Calibrate",
                "Main_vSelfTest", "Master_vSelfTest" }, functions.Keys);
            Assert.Same(functions["Main_vResetDevice"], functions["Master_vResetDevice"]);
            var calibrate = functions["Sens_u8Calibrate"];
            // The argument types follow the order of the function's parameter list.
            Assert.Equal(new[] { "float", "uint8_t" }, calibrate.ArgumentTypes);
            Assert.Equal(new object[] { "uint8_t", 3003u, "Calibrates now", JALDETO.Metamodel.Enum.AccessLevel.Expert },
                new object[] { calibrate.ReturnType, calibrate.GdcObjectNumber, calibrate.Description, calibrate.AccessLevel });
            Assert.Equal(1u, functions["Master_vResetDevice"].GdcObjectSubNumber);
        }

        [Fact]
        public void CatalogueMistakesLeaveTheModelsInvalidWithTheLoggedReason()
        {
            // The memory appender on LogHelper's repository records each logged event, so the
            // reasons can be matched by message text at the end.
            var log = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(LogHelper).Assembly), log);

            // Block order lpd, gpd, gdd, lfd and a remote function name given twice.
            var models = new Models(Catalogues.Zip("DataCatalogueBad.xlsx"));
            // The bad catalogue leaves the system model valid; the wrong block order invalidates
            // the DmMetaModelExt and the duplicate name invalidates the function model.
            Assert.True(models.System.IsValid);
            Assert.False(models.Dm.IsValid);
            Assert.False(models.Function.IsValid);

            // An empty System.bin stream imports no nodes and leaves the system model invalid; a
            // DmMetaModelExt built on that model is invalid even with no streams of its own.
            var noNodes = new SystemMetaModelExt(new List<Stream> { new MemoryStream() }, true, new List<string> { "System.bin" }, 0);
            Assert.False(noNodes.IsValid);
            Assert.False(new DmMetaModelExt(new List<Stream>(), false, noNodes, new List<string> { "x.xlsx" }, 0).IsValid);

            var messages = log.GetEvents().Select(e => e.RenderedMessage).ToList();
            Assert.Contains(messages, m => m.StartsWith("Detected wrong block order"));
            Assert.Contains("Function vResetDevice: Main_vResetDevice is already in use", messages);
            Assert.Contains("Failed to import system meta model", messages);
            Assert.Contains("SystemMetaModel is null or invalid", messages);
        }
    }
}
