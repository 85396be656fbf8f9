using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using TwoWireTools;
using Xunit;

namespace TwoWireTools.Tests
{
    public class FileProviderTests
    {
        private static ConfigHelper Config(string dir)
        {
            var config = new ConfigHelper(Assembly.GetExecutingAssembly(), new ConfigEntry[0]);
            config["PathSvn"] = Path.Combine(dir, "svnbin");
            config["PathTemp"] = Path.Combine(dir, "temp");
            config["UseSvn"] = "false";
            return config;
        }

        private static SystemMetaModelExt LoadSystem(FileProvider provider)
        {
            List<FileStream> streams = provider.GetFileStreams();
            var system = new SystemMetaModelExt(streams.Cast<Stream>().ToList(), provider.IsProtoFile(), provider.GetFilePaths(), provider.GetFileVersion());
            streams.Dispose();
            return system;
        }

        private static void Run(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void LocalCatalogueIsHandedOnUntilNewerCachedBinFilesExist()
        {
            string dir = DmMetaModelTests.NewDir();
            string catalogue = Path.Combine(dir, "DataCatalogue.xlsx");
            File.Copy(DmMetaModelTests.Data("DataCatalogue.xlsx"), catalogue);
            ConfigHelper config = Config(dir);
            var protoFiles = CommonHelper.GetSystemMetaModelProtoFilePaths();

            var provider = new FileProvider("Catalogue", config, catalogue, true, false, true, protoFiles);
            Assert.True(provider.Init());
            Assert.False(provider.IsProtoFile());
            SystemMetaModelExt fromExcel = LoadSystem(provider);
            Assert.True(fromExcel.IsValid);

            string bin = Path.Combine(dir, "temp", "Catalogue", "System.bin");
            fromExcel.ExportMetaModel(new List<string> { bin });
            File.SetLastWriteTime(catalogue, DateTime.Now.AddMinutes(-1));
            provider = new FileProvider("Catalogue", config, catalogue, true, false, true, protoFiles);
            Assert.True(provider.IsProtoFile());
            Assert.Equal(new[] { bin }, provider.GetFilePaths());
            Assert.Equal(fromExcel.SystemMetaModel, LoadSystem(provider).SystemMetaModel);

            File.SetLastWriteTime(catalogue, DateTime.Now.AddMinutes(1));
            Assert.False(new FileProvider("Catalogue", config, catalogue, true, false, true, protoFiles).IsProtoFile());
            Assert.False(new FileProvider("Catalogue", config, catalogue + ".old", true).Init());
        }

        [Fact]
        public void SvnCheckoutAndUpdateHandOnTheCatalogueWithItsRevision()
        {
            string dir = DmMetaModelTests.NewDir();
            string repository = "file://" + Path.Combine(dir, "repo");
            ConfigHelper config = Config(dir);
            config["UseSvn"] = "true";
            Directory.CreateDirectory(config["PathSvn"]);
            Run("ln", "-s /usr/bin/svn \"" + Path.Combine(config["PathSvn"], "svn.exe") + "\"");
            Run("svnadmin", "create \"" + Path.Combine(dir, "repo") + "\"");
            Run("svn", "import -q -m add \"" + DmMetaModelTests.Data("DataCatalogue.xlsx") + "\" " + repository + "/trunk/DataCatalogue.xlsx");

            var file = new FileProvider("File", config, repository + "/trunk/DataCatalogue.xlsx", true);
            Assert.True(file.Init());
            SystemMetaModelExt system = LoadSystem(file);
            Assert.True(system.IsValid);
            Assert.Equal("DataCatalogue.xlsx SVN revision 1", system.GetReferenceString());

            var folder = new FileProvider("Folder", config, repository + "/trunk", false);
            Assert.True(folder.Init());
            Run("svn", "mkdir -q -m add " + repository + "/trunk/more");
            folder = new FileProvider("Folder", config, repository + "/trunk", false);
            Assert.True(folder.Init());
            Assert.True(Directory.Exists(Path.Combine(folder.GetFilePaths().Single(), "more")));
            Assert.Equal(2u, folder.GetFileVersion());
        }
    }
}
