/*
 * Parses command-line options, then compiles each named C# script file in memory and runs it,
 * returning 0 when every script succeeds and 1 otherwise. Main, AsyncMain and StartScripts each
 * parse arguments into the shared static options field before calling startScript, which reads
 * that field, so a later call replaces the options of an earlier one. startScript sets up config
 * and logging and builds a declaration string that is spliced into each script at a marker
 * comment. It compiles every script before running any, then awaits each script's Start task in
 * order with a cancellation token. With the encrypt option, scripts are written out as .cse files
 * and nothing is run; .cse inputs are decrypted before compiling.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Linq;
using CommandLine;
using CommandLine.Text;
using System.Threading.Tasks;
using System.Threading;

namespace TwoWireTools
{
    public static class Scripter
    {
        #region main

        /// <summary>
        /// Filled by the CommandLine parser from the attributes on each property; startScript reads
        /// it through the static options field.
        /// </summary>
        public class Options
        {
            /// <summary>
            /// The default of 0 means "not given": startScript applies the address and switches the
            /// log file only when this is nonzero.
            /// </summary>
            [Option('h', "hexAddress", HelpText = "hex address of the GDC adapter.", DefaultValue = 0)]
            public int i32HexAddress { get; set; }

            [Option('d', "database", HelpText = "Device database to be processed.", DefaultValue = "")]
            public string sDatabasePath { get; set; }

            [OptionArray('s', "script", Required = true, HelpText = "Script file to be processed.")]
            public string[] sScriptPaths { get; set; }

            /// <summary>
            /// Each entry is a C# declaration without a trailing semicolon. For example "Int32
            /// i32Test=1234" is appended as "Int32 i32Test=1234;" after the Gdc declaration.
            /// </summary>
            [OptionArray('v', "variables", Required = false, HelpText = "Optional variables which should be accessible in the script. Example: " + "\"Int32 i32Test=1234\" \"String sTest=\\\"Test 1234\\\"\"")]
            public string[] saVariables { get; set; }

            [Option('e', "encrypt", Required = false, HelpText = "All scripts will be encrypted and not executed", DefaultValue = false)]
            public bool boEncrypt { get; set; }

            [Option("debug", Required = false, HelpText = "All scripts will be compiled with debug information", DefaultValue = false)]
            public bool boDebugMode { get; set; }

            [ParserState]
            public IParserState LastParserState { get; set; }

            [HelpOption]
            public string GetUsage()
            {
                HelpText help = HelpText.AutoBuild(this, (current) => HelpText.DefaultParsingErrorsHandler(this, current), false);
                // The heading combines the assembly name with the version from CommonHelper.
                help.Heading = Assembly.GetExecutingAssembly().GetName().Name + " " + CommonHelper.GetVersionWithMaxReferenceRevision(Assembly.GetExecutingAssembly());
                return help;
            }
        }
        /// <summary>
        /// Shared by every entry point; each parse replaces it, so runs in parallel in one process
        /// would see each other's options.
        /// </summary>
        public static Options options = null;
        private static readonly ConfigEntry[] configEntries =
        {
            new ConfigEntry("PathOutput", "output"),
            new ConfigEntry("PathOutput2", "output"),
            new ConfigEntry("PathTemp", "temp"),
            new ConfigEntry("PathLog", "log"),
            new ConfigEntry("PathDatabase", "database")
        };

        /// <summary>
        /// Built at type load, but startScript calls config.Init before reading any path such as
        /// PathLog.
        /// </summary>
        public static ConfigHelper config = new ConfigHelper(Assembly.GetExecutingAssembly(), configEntries);

        /// <summary>
        /// Blocking console entry: it waits on Result, writes a log file, logs startup info and
        /// releases the adapter at the end. A failed parse returns 1 without running anything.
        /// </summary>
        static int Main(string[] args)
        {
            options = new Options();
            if (Parser.Default.ParseArguments(args, options))
            {
                return(startScript(true,true,true, new CancellationTokenSource()).Result);
            }
            return(1);
        }

        /// <summary>
        /// Caller-owned variant: the caller's token reaches every script's Start. There is no log
        /// file or startup info, and the Gdc adapter is not released here.
        /// </summary>
        public static async Task<int> AsyncMain(string[] args, CancellationTokenSource cts)
        {
            options = new Options();
            if (Parser.Default.ParseArguments(args, options))
            {
                return (await startScript(false,false,false, cts));
            }
            return (1);
        }

        public static int StartScripts(int i32GdcThreadIndex, string[] args)
        {
            // A negative index leaves the Gdc thread index unchanged.
            if (i32GdcThreadIndex >= 0)
            {
                Gdc.Instance.SetThreadIndex(i32GdcThreadIndex);
            }

            options = new Options();
            if (Parser.Default.ParseArguments(args, options))
            {
                return(startScript(true,true,true, new CancellationTokenSource()).Result);
            }
            return(1);
        }

        /// <summary>
        /// Encryption and decryption both use this vector and aesKey, so a .cse file written with
        /// the encrypt option can be read back by a later run.
        /// </summary>
        private static byte[] aesInitVector =
        {
            0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00
        };
        private static string aesKey = "<AES_KEY>";

        /// <summary>
        /// Pairs each compiled script object with its path so the execution loop can name the
        /// script in log messages and errors.
        /// </summary>
        struct ScriptStruct
        {
            public string scriptPath;
            public object scriptObject;
        }
            
        /// <summary>
        /// The three flags let each entry point choose log-file output, the startup banner and
        /// adapter release. Any exception, missing file or failed script ends the run with 1.
        /// </summary>
        private static async Task<Int32> startScript(bool boSaveLog, bool boShowStartupInfo, bool boReleaseGdcAdapter, CancellationTokenSource cts)
        {   
            try
            {
                // Relative config, log and script paths below resolve against the executable's
                // folder, not the caller's working directory.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));   // Set working directory to the executable location

                // If Init fails, the method returns 1 before logging is set up, but the finally
                // block still releases the adapter when requested.
                if (config.Init())
                {
                    // Logging is initialised before the optional file log, so later Info and Error
                    // calls have a target even when boSaveLog is false.
                    LogHelper.Init(true, false);
                    if (boSaveLog)
                    {
                        LogHelper.Init(true, config["PathLog"] + "\\TwoWireScripter.log");
                    }
                    if (boShowStartupInfo)
                    {
                        LogHelper.log.Info(CommonHelper.GetStartInfo());
                    }

                    // check if Gdc hex address parameter was passed
                    if (options.i32HexAddress != 0)
                    {
                        Gdc.Instance.SetHexAddress(options.i32HexAddress);
                        // The log file is switched even when boSaveLog is false; the address is
                        // padded to three digits, so 5 gives TwoWireScripter_HEX005.log.
                        LogHelper.Init(true, config["PathLog"] + "\\TwoWireScripter_HEX" + options.i32HexAddress.ToString("D3") + ".log");
                    }

                    //parse variables
                    string declaration = @"GdcAdapter Gdc = TwoWireTools.Gdc.Instance;";
                    if (options.saVariables != null)
                    {
                        foreach (string strDeclaration in options.saVariables)
                        {
                            declaration += strDeclaration + ";";
                        }
                    }

                    // Compiling everything first means a missing file or compile error stops the
                    // run before any script has touched the adapter.
                    List<ScriptStruct> scripts = new List<ScriptStruct>();

                    // compile scripts
                    foreach (string scriptPath in options.sScriptPaths)
                    {
                        // check if scripts exist
                        if (File.Exists(scriptPath))
                        {
                            string extension = Path.GetExtension(scriptPath);
                            string filenameWithoutExtension = Path.GetFileNameWithoutExtension(scriptPath);
                            string code = string.Empty;

                            if (options.boEncrypt)
                            {
                                // The encrypted copy is written next to the source with a .cse
                                // extension; FileMode.Create overwrites an existing file.
                                using (FileStream fs = new FileStream(scriptPath, FileMode.Open))
                                {
                                    MemoryStream streamScript = new MemoryStream();
                                    fs.CopyTo(streamScript);
                                    var encrypted = Encryption.Encrypt(streamScript, aesKey, aesInitVector);
                                    string encryptedPath = Path.Combine(Path.GetDirectoryName(scriptPath), filenameWithoutExtension + ".cse");
                                    LogHelper.log.Info("Writing encrypted script to " + encryptedPath);
                                    using (FileStream encryptedStream = File.Open(encryptedPath, FileMode.Create, FileAccess.Write))
                                    {
                                        // The stream is rewound so the copy starts at the first
                                        // encrypted byte.
                                        encrypted.Position = 0;
                                        encrypted.CopyTo(encryptedStream);
                                    }
                                }
                                // Skips compiling, so in encrypt mode the scripts list stays empty
                                // and nothing executes.
                                continue;
                            }
                            else if (extension == ".cse")   // decrypt file
                            {
                                using (FileStream fs = new FileStream(scriptPath, FileMode.Open))
                                {
                                    MemoryStream streamScript = new MemoryStream();
                                    fs.CopyTo(streamScript);
                                    var decrypted = Encryption.Decrypt(streamScript, aesKey, aesInitVector);
                                    decrypted.Position = 0;
                                    using (StreamReader r = new StreamReader(decrypted))
                                    {
                                        code = r.ReadToEnd();
                                    }
                                }
                            }
                            else
                            {
                                using (StreamReader r = new StreamReader(scriptPath))
                                {
                                    code = r.ReadToEnd();
                                }
                            }

                            // process variable declaration
                            if (!string.IsNullOrEmpty(declaration))
                            {
                                // The declaration always holds at least the Gdc line, so every
                                // script must contain this marker or the whole run fails.
                                if (code.Contains("//<OptionalCode>"))
                                {
                                    // Replace substitutes every occurrence of the marker, so a
                                    // marker written twice would declare the variables twice.
                                    code = code.Replace("//<OptionalCode>", declaration);
                                }
                                else
                                {
                                    throw new Exception("Tag for optional code is missing");
                                }
                            }

                            // Any occurrence of this using line is turned into a comment before
                            // the code is compiled.
                            if (code.Contains("using Jaldeto.BasicGDC;"))
                            {
                                code = code.Replace("using Jaldeto.BasicGDC;", "//using Jaldeto.BasicGDC;");
                            }

                            // The debug flag decides whether debug information is compiled in. The
                            // assembly list fixes which types a script may use; a script that
                            // needs any other assembly fails to compile here.
                            var scriptObject = CommonHelper.CreateCSharpObjectFromString(code, options.boDebugMode, "Script",
                                referencedAssemblies: new[] {
                                    "System.dll",
                                    "System.Core.dll",
                                    "System.Xml.dll",
                                    typeof(System.Data.Common.DbConnection).Assembly.Location,
                                    typeof(System.Data.SQLite.SQLiteConnection).Assembly.Location,
                                    typeof(MySql.Data.MySqlClient.MySqlConnection).Assembly.Location,
                                    // assemblies referenced in script:
                                    typeof(TwoWireTools.Scripter).Assembly.Location,
                                    typeof(DmMetaModelExt).Assembly.Location,
                                    typeof(DeviceVariableMetaModelExt).Assembly.Location,
                                    typeof(FunctionMetaModelExt).Assembly.Location,
                                    typeof(HmiMetaModelExt).Assembly.Location,
                                    typeof(LoggerMetaModelExt).Assembly.Location,
                                    typeof(SystemMetaModelExt).Assembly.Location,
                                    typeof(DefaultValueMetaModelExt).Assembly.Location,
                                    typeof(log4net.ILog).Assembly.Location,
                                    typeof(TwoWireTools.LogHelper).Assembly.Location,
                                    typeof(FragLayer).Assembly.Location,
                                    typeof(AcyclicResponse).Assembly.Location,
                                    typeof(JALDETO.Metamodel.Parameter.MetaModel).Assembly.Location,
                                    typeof(Google.Protobuf.IMessage).Assembly.Location,
                                    typeof(System.IO.Compression.ZipArchive).Assembly.Location,
                                    typeof(TwoWireTools.PasswordStruct).Assembly.Location,
                                    typeof(System.Windows.DependencyObject).Assembly.Location,
                                    typeof(System.Windows.Markup.IQueryAmbient).Assembly.Location,
                                    typeof(Ivi.Visa.IMessageBasedSession).Assembly.Location
                                });
                            scripts.Add(new ScriptStruct { scriptPath = scriptPath, scriptObject = scriptObject });
                        }
                        else
                        {
                            // A missing file throws immediately; the catch turns it into exit code
                            // 1 before any script has run.
                            throw new Exception("Script file " + scriptPath + " not found");
                        }
                    }

                    // execute scripts
                    foreach (ScriptStruct script in scripts)
                    {
                        // Each script must expose a public Start taking a CancellationToken and
                        // returning Task<bool>. If Start is missing, GetMethod returns null and
                        // Invoke throws; a different return type makes the cast throw. Both cases
                        // are caught and return 1.
                        var scriptStartMethod = script.scriptObject.GetType().GetMethod("Start");
                        LogHelper.log.Info("Starting script " + script.scriptPath);

                        // Scripts run one after another, each awaited to completion before the
                        // next starts.
                        if (await (Task<bool>)scriptStartMethod.Invoke(script.scriptObject, new object[] { cts.Token }))
                        {
                            LogHelper.log.Info("Script " + script.scriptPath + " successful\n");
                        }
                        else
                        {
                            // A false result stops the remaining scripts and is reported through
                            // the catch as exit code 1.
                            throw new Exception("Script " + script.scriptPath + " failed");
                        }
                    }
                }
                else
                {
                    return (1);
                }
            }
            catch (Exception e)
            {
                // Every failure, including compile errors and exceptions thrown inside a script,
                // is logged and mapped to exit code 1.
                LogHelper.log.Error(e);
                return (1);
            }
            finally
            {
                // Runs on success, failure and the early config return alike, so a blocking run
                // always frees the adapter.
                if (boReleaseGdcAdapter)
                {
                    Gdc.Instance.ReleaseAdapter();
                }
            }
            return (0);
        }

        #endregion
    }
}
