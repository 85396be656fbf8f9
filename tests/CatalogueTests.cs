/*
 * Parses one catalogue of Excel workbooks into system, data, logger, HMI, device-variable and
 * default-value models, exports them as .bin files zipped into a .db, and checks that the .db
 * loads to equal models. The Excel and Db sets are shared Lazy values: Db reads Excel.Value, so
 * the first test to touch either builds the Excel set once for the run. The last test zips single
 * faulty workbooks and checks both the invalid models and the log messages they leave.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace TwoWireTools.Tests
{
    /// <summary>The logger, HMI, device-variable and default-value models built from one catalogue.</summary>
    public class Catalogues
    {
        public string Location;
        public SystemMetaModelExt SystemModel;
        public DmMetaModelExt Dm;
        public LoggerMetaModelExt Logger;
        public HmiMetaModelExt Hmi;
        public DeviceVariableMetaModelExt DeviceVariable;
        public DefaultValueMetaModelExt DefaultValue;

        /// <summary>
        /// Lazy with its default thread-safe mode, so even tests running in parallel parse the five
        /// workbooks only once.
        /// </summary>
        public static readonly Lazy<Catalogues> Excel = new Lazy<Catalogues>(() => new Catalogues(Zip(
            "DataCatalogue.xlsx", "LoggerCatalogue.xlsx", "HmiMenustructure.xlsx", "DeviceVariableLayout.xlsx", "DefaultValues.xlsx")));
        /// <summary>
        /// Exports exactly the models the Excel test checks; touching Db first also builds Excel.
        /// </summary>
        public static readonly Lazy<Catalogues> Db = new Lazy<Catalogues>(() => new Catalogues(ExportDb(Excel.Value)));

        /// <summary>
        /// Order matters: Dm and DeviceVariable take SystemModel, and DefaultValue takes Dm.
        /// Location is kept so ExportDb can read the function streams from the same file and tests
        /// can find bin beside the .db.
        /// </summary>
        public Catalogues(string path)
        {
            Location = path;
            SystemModel = new SystemMetaModelExt(Database.GetSystemMetaModelStreams(path));
            Dm = new DmMetaModelExt(Database.GetDmMetaModelStreams(path), SystemModel);
            Logger = new LoggerMetaModelExt(Database.GetLoggerMetaModelStreams(path));
            Hmi = new HmiMetaModelExt(Database.GetHmiMetaModelStreams(path));
            DeviceVariable = new DeviceVariableMetaModelExt(Database.GetDdmMetaModelStreams(path), SystemModel);
            DefaultValue = new DefaultValueMetaModelExt(Database.GetDefaultValueMetaModelStreams(path), Dm);
        }

        /// <summary>Workbooks of tests/data zipped under their catalogue names ("Bad" left out).</summary>
        public static string Zip(params string[] workbooks)
        {
            // Entry names drop "Bad", so DefaultValuesBad.xlsx is stored as DefaultValues.xlsx and
            // loads in place of the good workbook.
            string zip = Path.Combine(DmMetaModelTests.NewDir(), "catalogue.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (string workbook in workbooks)
                    archive.CreateEntryFromFile(DmMetaModelTests.Data(workbook), workbook.Replace("Bad", ""));
            }
            return zip;
        }

        /// <summary>Each model's ExportMetaModel into bin/ (default values have GetProtoStreams only), zipped as a .db.</summary>
        private static string ExportDb(Catalogues c)
        {
            string dir = DmMetaModelTests.NewDir();
            // The export helpers get a path inside bin; the .bin files are later collected from
            // that directory, and the test reads .json files from it too.
            string x = Path.Combine(dir, "bin", "x");
            c.SystemModel.ExportMetaModel(CommonHelper.GetSystemMetaModelProtoFilePaths(x));
            c.Dm.ExportMetaModel(CommonHelper.GetDmMetaModelProtoFilePaths(x));
            // The function model is built only to be exported; Catalogues keeps no copy of it.
            new FunctionMetaModelExt(Database.GetFunctionMetaModelStreams(c.Location), c.SystemModel).ExportMetaModel(CommonHelper.GetRemoteFunctionMetaModelProtoFilePaths(x));
            c.Logger.ExportMetaModel(CommonHelper.GetLoggerMetaModelProtoFilePaths(x));
            c.Hmi.ExportMetaModel(CommonHelper.GetHmiMetaModelProtoFilePaths(x));
            c.DeviceVariable.ExportMetaModel(CommonHelper.GetDdmMetaModelProtoFilePaths(x));
            // Written by hand, pairing fileNames[i] with memoryStreams[i]; ToArray takes the whole
            // stream whatever its position.
            MemoryStreamStruct defaults = c.DefaultValue.GetProtoStreams(CommonHelper.GetDefaultValueMetaModelProtoFilePaths(x));
            for (int i = 0; i < defaults.fileNames.Count; i++)
                File.WriteAllBytes(defaults.fileNames[i], defaults.memoryStreams[i].ToArray());

            string db = Path.Combine(dir, "device.db");
            using (var archive = ZipFile.Open(db, ZipArchiveMode.Create))
            {
                // Only *.bin files go into the .db, with flat entry names; anything else in bin
                // stays out.
                foreach (string bin in Directory.GetFiles(Path.GetDirectoryName(x), "*.bin"))
                    archive.CreateEntryFromFile(bin, Path.GetFileName(bin));
            }
            return db;
        }
    }

    public class CatalogueTests
    {
        [Fact]
        public void ExcelCatalogueZipBuildsLoggerHmiDeviceVariableAndDefaultValueModels()
        {
            Catalogues c = Catalogues.Excel.Value;
            Assert.True(c.Logger.IsValid && c.Hmi.IsValid && c.DeviceVariable.IsValid && c.DefaultValue.IsValid);
            Assert.Equal("HmiMenustructure.xlsx SVN revision 0", c.Hmi.GetReferenceString());
        }

        [Fact]
        public void DatabaseOfExportedBinFilesLoadsEqualModels()
        {
            Catalogues excel = Catalogues.Excel.Value, db = Catalogues.Db.Value;
            Assert.True(db.Logger.IsValid && db.Hmi.IsValid && db.DeviceVariable.IsValid && db.DefaultValue.IsValid);
            // Any field lost between export and reload makes one of these comparisons fail.
            Assert.Equal(excel.Logger.LoggerMetaModel, db.Logger.LoggerMetaModel);
            Assert.Equal(excel.Hmi.TranslationMetaModel, db.Hmi.TranslationMetaModel);
            Assert.Equal(excel.DeviceVariable.DeviceVariableMetaModel, db.DeviceVariable.DeviceVariableMetaModel);
            Assert.Equal(excel.DefaultValue.DefaultValueMetaModel, db.DefaultValue.DefaultValueMetaModel);
            Assert.Equal(excel.DefaultValue.ParameterMetaModel, db.DefaultValue.ParameterMetaModel);

            // These .json files are read from the export directory, not from the .db.
            string bin = Path.Combine(Path.GetDirectoryName(db.Location), "bin");
            Assert.Contains("CLOG_SEV_SENSOR_FAULT", File.ReadAllText(Path.Combine(bin, "LogEvent.json")));
            Assert.Contains("Automatic", File.ReadAllText(Path.Combine(bin, "Translation.json")));
            Assert.Contains("DdmDvFloatTs_t", File.ReadAllText(Path.Combine(bin, "DeviceVariable.json")));
        }

        [Fact]
        public void CatalogueMistakesLeaveTheModelsInvalidWithTheLoggedReason()
        {
            // Captures every event logged through that repository from here on, including any
            // logged while Excel.Value is built; the asserts below only need their messages to be
            // present.
            var log = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(LogHelper).Assembly), log);
            Catalogues excel = Catalogues.Excel.Value;

            // A summary given twice; a parameter id the data catalogue does not hold.
            Assert.False(new HmiMetaModelExt(Database.GetHmiMetaModelStreams(Catalogues.Zip("HmiMenustructureBad.xlsx"))).IsValid);
            Assert.False(new DefaultValueMetaModelExt(Database.GetDefaultValueMetaModelStreams(Catalogues.Zip("DefaultValuesBad.xlsx")), excel.Dm).IsValid);
            // A device variable symbol with a space stops the load with its name (the master node Main has none).
            var ex = Assert.Throws<Exception>(() => new DeviceVariableMetaModelExt(
                Database.GetDdmMetaModelStreams(Catalogues.Zip("DeviceVariableLayoutBad.xlsx")), excel.SystemModel));
            Assert.Equal("Device variable DV TEMP is invalid", ex.Message);
            // A logger event with an unknown update mode is left out and the others keep their ids.
            var logger = new LoggerMetaModelExt(Database.GetLoggerMetaModelStreams(Catalogues.Zip("LoggerCatalogue.xlsx")));
            Assert.True(logger.IsValid);
            Assert.DoesNotContain(logger.LoggerMetaModel.Events, e => e.Label == "Odd event");

            // Assert.Contains below compares whole rendered messages, so each expected text must
            // match exactly.
            var messages = log.GetEvents().Select(e => e.RenderedMessage).ToList();
            Assert.Contains("HMI entry Setup/Gain is already definied", messages);
            Assert.Contains("Parameter ID not found", messages);
            Assert.Contains("Device variable DV TEMP is missing or contains non-permitted characters.", messages);
            Assert.Contains("Odd event: Update Mode Sometimes is unknown", messages);
        }
    }
}
