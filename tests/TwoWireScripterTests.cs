/*
 * Runs TwoWireScripter.exe under mono in a separate process and checks its exit codes, console
 * output and the log files it writes under the binary directory. Each test writes small scripts
 * into a directory of its own. The script helper wraps a body in a Script class with the
 * optional-code tag and an async Start method, and the run helper quotes the arguments and returns
 * the exit code with all text printed. The last two tests call Scripter.AsyncMain in process, and
 * call StartScripts inside an application domain of its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TwoWireTools.Tests
{
    // Runs TwoWireScripter.exe as a user does; the in-process calls share Gdc.Instance with the adapter tests.
    [Collection("Gdc")]
    public class TwoWireScripterTests
    {
        /// <summary>
        /// Directory of the test binaries, where the scripter, its config, and its log and output
        /// folders are found.
        /// </summary>
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The field initialiser runs for each test instance, so each test writes its scripts into
        /// a directory of its own.
        /// </summary>
        readonly string dir = DmMetaModelTests.NewDir();

        string script(string name, string start)
        {
            // The generated file holds the usings, the //<OptionalCode> tag line and Start;
            // awaiting Task.Yield keeps Start asynchronous even when the body awaits nothing, and
            // the body must return a bool itself.
            string path = Path.Combine(dir, name + ".cs");
            File.WriteAllText(path, "using System; using System.Threading; using System.Threading.Tasks; using TwoWireTools;\n" +
                "public class Script {\n//<OptionalCode>\n" +
                "public async Task<bool> Start(CancellationToken token) { await Task.Yield(); " + start + " }\n}\n");
            return path;
        }

        static (int exitCode, string output) run(params string[] args)
        {
            // Each argument is wrapped in double quotes with inner quotes escaped, so String
            // sTest="Test 1234" reaches the program as one argument with its space intact.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "TwoWireScripter.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // MONO_IOMAP=all lets mono resolve file paths regardless of case and separator style.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(info))
            {
                // Error is read asynchronously while output is read to the end, because reading
                // both synchronously one after the other can block once the unread pipe fills.
                var errors = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Error text is appended after output, so assertions on output see both streams.
                return (process.ExitCode, output + errors.Result);
            }
        }

        /// <summary>
        /// The expected banner carries the version of the Scripter assembly.
        /// </summary>
        static readonly string banner = "TwoWireScripter " + CommonHelper.GetVersionWithMaxReferenceRevision(typeof(Scripter).Assembly);

        static string log(string name)
        {
            // Logs are read from bin/log, so the scripter writes them beside its executable rather
            // than beside the script.
            return File.ReadAllText(Path.Combine(bin, "log", name));
        }

        [Fact]
        public void AScriptRunsToSuccessOrEndsTheRunWithItsReason()
        {
            string ok = script("ok", "return await Gdc.InitAdapter() && Gdc.IsAdapterLoggedIn();");
            var result = run("-s", ok);
            Assert.Equal(0, result.exitCode);
            Assert.Contains(banner, result.output);
            Assert.Contains("Script " + ok + " successful", log("TwoWireScripter.log"));

            string no = script("no", "return Gdc == null;");
            // A script returning false ends the run with exit code 1, and true gives 0.
            Assert.Equal(1, run("-s", no).exitCode);
            Assert.Contains("Script " + no + " failed", log("TwoWireScripter.log"));

            // This script never calls InitAdapter, so the adapter reports not logged in and the
            // printed exception reads device False.
            string thrown = script("thrown", "throw new Exception(\"device \" + Gdc.IsAdapterLoggedIn());");
            result = run("-s", thrown);
            Assert.Equal(1, result.exitCode);
            Assert.Contains("System.Exception: device False", result.output);
        }

        [Fact]
        public void ScriptsAllCompileFirstThenRunInOrderUntilTheFirstFailure()
        {
            string first = script("first", "return Gdc != null;");
            string second = script("second", "return Gdc == null;");
            string third = script("third", "return Gdc != null;");
            // second returns false: first reports success, second reports failure, and third never
            // starts.
            var result = run("-s", first, second, third);
            Assert.Equal(1, result.exitCode);
            Assert.Contains("Script " + first + " successful", result.output);
            Assert.Contains("Script " + second + " failed", result.output);
            Assert.DoesNotContain("Starting script " + third, result.output);

            // broken does not compile, and no script starts, not even the valid first one, so
            // every script compiles before any runs.
            string broken = script("broken", "return Gdc;");
            result = run("-s", first, broken);
            Assert.Equal(1, result.exitCode);
            Assert.Contains("Compilation failed", result.output);
            Assert.DoesNotContain("Starting script", result.output);
        }

        [Fact]
        public void VariablesAreVisibleInTheScript()
        {
            string check = script("variables", "return Gdc != null && i32Test == 1234 && sTest == \"Test 1234\";");
            // Each -v takes a declaration "Type name=value" that becomes a variable visible in the
            // script body.
            Assert.Equal(0, run("-s", check, "-v", "Int32 i32Test=1234", "String sTest=\"Test 1234\"").exitCode);
        }

        [Fact]
        public void HexAddressSelectsTheAdapterAndGivesItsOwnLog()
        {
            string init = script("hex", "return await Gdc.InitAdapter();");
            // -h 1 selects the adapter at hex address 1 and writes its log under the suffix
            // HEX001.
            Assert.Equal(0, run("-s", init, "-h", "1").exitCode);
            Assert.Contains("Script " + init + " successful", log("TwoWireScripter_HEX001.log"));

            // Address 5 is refused by BGDC_SelectAdapter, so InitAdapter fails and the run exits
            // with 1.
            var result = run("-s", init, "-h", "5");
            Assert.Equal(1, result.exitCode);
            Assert.Contains("BGDC_SelectAdapter: GDC_ERROR_UNKNOWN_HEX_ADDRESS", log("TwoWireScripter_HEX005.log"));
        }

        [Fact]
        public void EncryptWritesTheScriptBesideItAndALaterRunDecryptsIt()
        {
            string plain = script("secret", "return Gdc != null;");
            // -e only encrypts: no script starts, and the .cse file written beside the plain one
            // shows no readable Script text.
            var result = run("-e", "-s", plain);
            Assert.Equal(0, result.exitCode);
            Assert.DoesNotContain("Starting script", result.output);
            string encrypted = Path.Combine(dir, "secret.cse");
            Assert.DoesNotContain("Script", File.ReadAllText(encrypted));

            // Passing the .cse file runs it after decryption.
            result = run("-s", encrypted);
            Assert.Equal(0, result.exitCode);
            Assert.Contains("Script " + encrypted + " successful", result.output);
        }

        [Fact]
        public void DebugModeKeepsTheCompiledScriptInOutput()
        {
            // A unique marker finds this run's compiled source among all sources kept in output;
            // the .dll.mdb beside it is mono's debug symbol file.
            string marker = "Marker" + Guid.NewGuid().ToString("N");
            Assert.Equal(0, run("--debug", "-s", script("debug", "return Gdc != null && \"" + marker + "\" != null;")).exitCode);
            string source = Directory.GetFiles(Path.Combine(bin, "output"), "*.cs").Single(f => File.ReadAllText(f).Contains(marker));
            Assert.True(File.Exists(source.Replace(".0.cs", ".dll.mdb")));
        }

        [Fact]
        public void TheExampleScriptLoadsTheDatabaseGivenPrintsAParameterAndExportsIt()
        {
            string zip = Catalogues.Zip("DataCatalogue.xlsx");
            string exported = Path.Combine(bin, "output", "Parameter.json");
            File.Delete(exported);
            // The example script sits four levels above bin, and -d names the zip it loads;
            // Parameter.json is deleted first so that its existence proves this run wrote it.
            var result = run("-s", Path.Combine(bin, "../../../../examples/scripts/PrintParameter.cs"), "-d", zip);
            Assert.Equal(0, result.exitCode);
            Assert.Contains("\"label\": \"Mode\"", result.output);
            Assert.True(File.Exists(exported));
        }

        [Fact]
        public void UsageAndScriptsThatCannotRunEndTheRun()
        {
            Assert.Contains("-s, --script", run("--help").output);
            // -d without -s prints the banner but runs no script and exits with 1.
            var result = run("-d", "x.db");
            Assert.Equal(1, result.exitCode);
            Assert.Contains(banner, result.output);

            result = run("-s", Path.Combine(dir, "missing.cs"));
            Assert.Equal(1, result.exitCode);
            Assert.Contains("missing.cs not found", result.output);

            string untagged = Path.Combine(dir, "untagged.cs");
            File.WriteAllText(untagged, "public class Script { }");
            result = run("-s", untagged);
            Assert.Equal(1, result.exitCode);
            // A script without the //<OptionalCode> tag is refused with this message.
            Assert.Contains("Tag for optional code is missing", result.output);

            // a TwoWireScripter.config without PathLog cannot be initialised: no script runs and the run fails
            string config = Path.Combine(bin, "TwoWireScripter.config");
            string kept = File.ReadAllText(config);
            File.WriteAllLines(config, kept.Split('\n').Where(l => !l.Contains("PathLog")));
            try
            {
                Assert.Equal(1, run("-s", script("noConfig", "return Gdc != null;")).exitCode);
            }
            finally
            {
                // Restoring in finally keeps later runs working even when the assertion fails.
                File.WriteAllText(config, kept);
            }
        }

        [Fact]
        public async Task AsyncMainHandsTheCallersTokenToTheScriptAndKeepsTheAdapter()
        {
            // The token is cancelled before the run, and the script returns true only if it sees
            // that, so exit 0 proves the caller's token reached Start.
            var cts = new CancellationTokenSource();
            cts.Cancel();
            string cancelled = script("cancelled", "return token.IsCancellationRequested && await Gdc.InitAdapter();");
            Assert.Equal(0, await Scripter.AsyncMain(new[] { "-s", cancelled }, cts));
            // AsyncMain leaves the adapter logged in after the script, so the test releases it
            // itself.
            Assert.True(Gdc.Instance.IsAdapterLoggedIn());
            Gdc.Instance.ReleaseAdapter();
        }

        [Fact]
        public async Task StartScriptsUsesTheGdcThreadIndexOfItsHost()
        {
            Assert.True(Gdc.config.Init());
            var host = new GdcAdapterUsb();
            Assert.True(await host.InitAdapter());
            // The script succeeds only if a read of object 5 answers with control byte 0x41.
            string request = script("thread", "if (!await Gdc.InitAdapter()) return false; var read = await Gdc.Request(AcyclicRequestType.STANDARD_REQUEST, 5, 0, 0xC0, null); return read.controlByte == 0x41;");
            // With the host logged in, index 3 returns 1 and, after the host initialises again,
            // index 0 returns 0.
            Assert.Equal(1, startScripts(3, request));
            Assert.True(await host.InitAdapter());
            Assert.Equal(0, startScripts(0, request));
            host.ReleaseAdapter();
        }

        // StartScripts called as a program that loaded TwoWireScripter.exe calls it: in an application domain of its own
        static int startScripts(int threadIndex, string scriptPath)
        {
            // The domain's base is bin so the scripter and its dependencies load from there;
            // running it once with --help loads the executable into the domain.
            var domain = AppDomain.CreateDomain("host", null, new AppDomainSetup { ApplicationBase = bin });
            try
            {
                domain.ExecuteAssembly(Path.Combine(bin, "TwoWireScripter.exe"), new[] { "--help" });
                // Arguments and result cross the domain boundary through SetData and GetData,
                // because DoCallBack takes a delegate with no parameters and no return value.
                domain.SetData("arguments", new object[] { threadIndex, scriptPath });
                domain.DoCallBack(callStartScripts);
                return (int)domain.GetData("result");
            }
            finally
            {
                // Unloading in finally frees the domain and its assemblies even when the callback
                // throws.
                AppDomain.Unload(domain);
            }
        }

        static void callStartScripts()
        {
            // Runs inside the new domain, so it takes its input from that domain's data and stores
            // the exit code there.
            var arguments = (object[])AppDomain.CurrentDomain.GetData("arguments");
            AppDomain.CurrentDomain.SetData("result", Scripter.StartScripts((int)arguments[0], new[] { "-s", (string)arguments[1] }));
        }
    }
}
