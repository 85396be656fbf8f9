/*
 * Turns two-wire bus telegrams into short readable text, using device metamodels loaded from a
 * database file. vInit must run first. It fills the static metamodel fields, DmLayer.dmMetaModel
 * and the remote-function lookup, and sAnalyse reads all of these for every telegram. sAnalyse
 * copies a native telegram struct from a pointer and branches on the telegram type and the control
 * byte. It then matches the object number against parameter mappings, remote functions or fixed
 * numbers, and reports failures through a ref colour code. The tooltip flag it stores decides
 * whether sStructToString builds an indented multi-line listing or one comma-separated line. The
 * ToString extension resolves selected field values to names through the same metamodels.
 */
using JALDETO.Metamodel;
using JALDETO.Metamodel.Component;

using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using static TwoWireTools.LoggerDef;


namespace TwoWireTools
{
    /// <summary>
    /// All state here is static and shared by every caller, so a second vInit call replaces the
    /// metamodels that all later sAnalyse calls use.
    /// </summary>
    public static class TwoWirePlugin 
    {
        /// <summary>
        /// Members count up from zero in listed order, so each value is the member's position:
        /// TELEGRAM_TYPE is 4 and DATA is 13.
        /// </summary>
        public enum Column : int
        {
            TELEGRAM_INDEX = 0,
            ADAPTER_TIMESTAMP,
            DELTA_T,
            CHECKSUM,
            TELEGRAM_TYPE,
            NODE,
            STATUS,
            VALUE,
            DEVICE_TIMESTAMP,
            OBJECT_NUMBER,
            SUB_NUMBER,
            CONTROL_BYTE,
            BYTE_COUNT,
            DATA,
        }

        /// <summary>
        /// sAnalyse hands these back as an int through its i32ColorEnum ref argument; sAnalyse
        /// itself only ever assigns FAILURE (3) and leaves the caller's value unchanged otherwise.
        /// </summary>
        public enum GdcColorEnum : int
        {
            MAINTENANCE_REQUIRED = 0,
            OUT_OF_SPEC,
            CHECK_FUNCTION,
            FAILURE,
        }

        //object specifies whether a broadcast telegram is a message, a delayed response or a request
        public enum GdcBroadcastControlByte : byte
        {
            /// <summary>
            /// sAnalyse compares these values with the whole control byte of acyclic response
            /// telegrams, not with its masked low bits.
            /// </summary>
            MESSAGE_STRING = 0x00,
            DELAYED_RESPONSE = 0x0A,
            REQUEST_WRITE = 0x21,
            REQUEST_READ = 0x22,
        }

        //GDC standard reply values
        public enum GdcStandardControlByte : int
        {
            /// <summary>
            /// The first payload byte of a reply is cast to this enum for display; a byte with no
            /// matching member prints as its decimal number, as Enum.ToString does for undefined
            /// values.
            /// </summary>
            FINAL_DONE = 0x41,
            ERROR_NO_DESCRIPTION = 0x81,
            ERROR_RIGHTS = 0x82,
            ERROR_BUSY = 0x84,
            ERROR_NOT_SUPPORTED = 0x88,
        }

        //GDC data types
        public enum GdcDataType : int
        {
            /// <summary>
            /// Unsigned integer widths use codes 1 to 4, signed ones 5 to 8, the two real widths 9
            /// and 10, and strings 11, with 0 for an unknown type.
            /// </summary>
            GDC_UNKNOWN = 0x00,
            GDC_UINT8 = 0x01,
            GDC_UINT16 = 0x02,
            GDC_UINT32 = 0x03,
            GDC_UINT64 = 0x04,

            GDC_INT8 = 0x05,
            GDC_INT16 = 0x06,
            GDC_INT32 = 0x07,
            GDC_INT64 = 0x08,

            GDC_REAL32 = 0x09,
            GDC_REAL64 = 0x0A,

            GDC_STRING = 0x0B,
        }

        /// <summary>
        /// Default database path, relative to the working directory; vInit() reads it back as
        /// tConfig["PathDatabase"] only to choose the dialog's starting folder.
        /// </summary>
        private static readonly ConfigEntry[] tConfigEntries = new ConfigEntry[]
        {
            new ConfigEntry("PathDatabase", @"database\CG20001200_trunk.db"),
        };

        /// <summary>
        /// tConfig.Init() runs at the top of vInit() before the PathDatabase key is read.
        /// </summary>
        private static ConfigHelper tConfig = new ConfigHelper(Assembly.GetExecutingAssembly(), tConfigEntries);

        /// <summary>
        /// This field and the metamodel fields below stay null until vInit(string) assigns them;
        /// sAnalyse and the ToString extension dereference them without null checks.
        /// </summary>
        private static SystemMetaModelExt systemMetaModel = null;

        public static LoggerMetaModelExt loggerMetaModel = null;

        public static HmiMetaModelExt hmiMetaModel = null;

        private static FunctionMetaModelExt funcMetaModel = null;
        /// <summary>
        /// Keyed by GdcObjectNumber and rebuilt on every vInit(string); sAnalyse looks up the
        /// telegram's object number here before trying the special dictionary.
        /// </summary>
        private static Dictionary<uint, JALDETO.Metamodel.RemoteFunction.RemoteFunction> remoteFunctionsByAcyclicAddress = new Dictionary<uint, JALDETO.Metamodel.RemoteFunction.RemoteFunction>();
        /// <summary>
        /// Consulted only after remoteFunctionsByAcyclicAddress misses, so an object number present
        /// in both resolves through the regular dictionary.
        /// </summary>
        private static Dictionary<uint, JALDETO.Metamodel.RemoteFunction.RemoteFunction> remoteFunctionsSpecialByAcyclicAddress = new Dictionary<uint, JALDETO.Metamodel.RemoteFunction.RemoteFunction>();

        /// <summary>
        /// The first system node flagged IsLogMaster, set in vInit(string).
        /// </summary>
        public static JALDETO.Metamodel.System.SystemNode _loggerNode = null;

        /// <summary>
        /// Holds the tooltip flag of the most recent sAnalyse call, which sStructToString reads
        /// through IsToolTip.
        /// </summary>
        private static bool _boTooltip = false;

        //name of the loaded database file (without extension) to be displayed in plugin widget
        private static string sDatabaseFileNameWithoutExtension = string.Empty;

        /// <summary>
        /// Extension used by sStructToString: fieldInfo.GetValue(...).ToString(name) binds here
        /// because object.ToString has no string overload. A byte or ushort whose field name is
        /// known resolves through the metamodels; everything else, and any out-of-range id, falls
        /// back to the plain ToString. A null tObject throws NullReferenceException at GetType.
        /// </summary>
        public static string ToString(this object tObject, string sFieldName)
        {
            {
                // Each case below unboxes to an exact type, so u8GlobalBlkId and eventEnvBitset
                // must arrive as byte and tEventNumber as ushort.
                if (tObject.GetType() == typeof(Byte) || tObject.GetType() == typeof(UInt16))
                {
                    switch (sFieldName)
                    {
                        case "u8GlobalBlkId":
                            {
                                byte u8GlobalBlkId = (byte)tObject;

                                // BlocksById is indexed by the id and bounded by its Count. With
                                // 10 blocks, id 12 skips the lookup and reaches the plain
                                // ToString, giving "12".
                                if (u8GlobalBlkId < DmLayer.dmMetaModel.ComponentMetaModel.BlocksById.Count)
                                {
                                    Block b = DmLayer.dmMetaModel.ComponentMetaModel.BlocksById[u8GlobalBlkId];

                                    Component c = DmLayer.dmMetaModel.ComponentMetaModel.ComponentById[b.ComponentId];

                                    // Block type and component short label are joined with no
                                    // separator, matching the labels built in sAnalyse.
                                    return b.Type + c.LabelShort;

                                }
                            }
                            break;

                        case "eventEnvBitset":
                            {
                                byte u8EnvBitset = (byte)tObject;

                                // Bits 0–1 hold the condition and bits 2–3 the state-machine
                                // state. For 0x09 (binary 1001) the condition is 1 and the state
                                // is 2; values with no matching enum member print as numbers.
                                CondTypes condition = (CondTypes)((u8EnvBitset >> 0) & 0x03);
                                LoggerDef.LogSMState stateMachine = (LoggerDef.LogSMState)((u8EnvBitset >> 2) & 0x03);
                                
                                return "(" + condition.ToString() + " | " + stateMachine.ToString() + ")";
                            }

                        case "tEventNumber":

                            {
                                ushort u16EventId = (ushort)tObject;

                                // Same bound rule as blocks: only ids below the event count are
                                // named, and others print as plain numbers.
                                if (u16EventId < loggerMetaModel.LoggerMetaModel.Events.Count)
                                {
                                    return loggerMetaModel.LoggerMetaModel.Events[u16EventId].SymbolGlobalInternal;
                                }
                            }

                            break;

                    }

                }

                return tObject.ToString();
            } 
        }
        
        /// <summary>
        /// Asks the user for a .db or .zip file and passes its path to vInit(string). Cancelling or
        /// an empty file name throws before any metamodel field changes.
        /// </summary>
        public static void vInit()
        {
            tConfig.Init();

            string sPathDatabaseTmp = string.Empty;

            {
                OpenFileDialog tOpenFileDialog = new Microsoft.Win32.OpenFileDialog();

                tOpenFileDialog.Filter = "DB file|*.db|ZIP file|*.zip"; // Filter files by extension
                tOpenFileDialog.Title = "Please choose a device database";

                // The configured relative path is joined to the working directory and its file
                // name is dropped. "database\x.db" therefore opens the dialog in the working
                // directory's database subfolder; an absolute configured path is used as is by
                // Path.Combine.
                tOpenFileDialog.InitialDirectory = Path.GetDirectoryName(Path.Combine(Directory.GetCurrentDirectory(), tConfig["PathDatabase"]));

                // ShowDialog returns a nullable bool, and only an explicit true is accepted below.
                bool? boResult = tOpenFileDialog.ShowDialog();

                if (boResult == true && tOpenFileDialog.FileName != "")
                {
                    sPathDatabaseTmp = tOpenFileDialog.FileName;
                }
                else
                {
                    throw new Exception("Failed to open database");
                }
            }

            vInit(sPathDatabaseTmp);
        }

        /// <summary>
        /// Reads all five stream sets from the file first, then builds the models in dependency
        /// order. The system model comes first because the DM and function models take it as a
        /// constructor argument. Each invalid model throws at once, leaving models assigned earlier
        /// in this call in place beside older or null later ones.
        /// </summary>
        public static void vInit(string pathDatabase)
        {
            // Kept only for GetVersion; for a file named devices.db this stores "devices".
            sDatabaseFileNameWithoutExtension = Path.GetFileNameWithoutExtension(pathDatabase);

            MemoryStreamStruct tMmsSystemMetaModel = Database.GetSystemMetaModelStreams(pathDatabase);
            MemoryStreamStruct tMmsDmMetaModel = Database.GetDmMetaModelStreams(pathDatabase);
            MemoryStreamStruct tMmsFunctionMetaModel = Database.GetFunctionMetaModelStreams(pathDatabase);
            MemoryStreamStruct tMmsLoggerMetaModel = Database.GetLoggerMetaModelStreams(pathDatabase);
            MemoryStreamStruct tMmsHmiMetaModel = Database.GetHmiMetaModelStreams(pathDatabase);

            systemMetaModel = new SystemMetaModelExt(tMmsSystemMetaModel);

            if (!systemMetaModel.IsValid)
            {
                throw new Exception("SystemMetaModel is invalid");
            }

            // Stored on DmLayer rather than here, so that class and the ToString extension share
            // the same DM model that sAnalyse checks.
            DmLayer.dmMetaModel = new DmMetaModelExt(tMmsDmMetaModel, systemMetaModel);

            if (!DmLayer.dmMetaModel.IsValid)
            {
                throw new Exception("DmMetaModel is invalid");
            }

            funcMetaModel = new FunctionMetaModelExt(tMmsFunctionMetaModel, systemMetaModel);

            if (!funcMetaModel.IsValid)
            {
                throw new Exception("FuncMetaModel is invalid");
            }

            loggerMetaModel = new LoggerMetaModelExt(tMmsLoggerMetaModel);

            if (!loggerMetaModel.IsValid)
            {
                throw new Exception("LoggerMetaModel is invalid");
            }

            hmiMetaModel = new HmiMetaModelExt(tMmsHmiMetaModel);

            if (!hmiMetaModel.IsValid)
            {
                throw new Exception("HmiMetaModel is invalid");
            }

            // If no node has IsLogMaster set, FirstOrDefault yields a default entry, and
            // _loggerNode gets that entry's Value (null for a reference type).
            _loggerNode = systemMetaModel.SystemMetaModel.SystemNodes
                .Where(x => x.Value.IsLogMaster)
                .FirstOrDefault()
                .Value;

            // Distinct drops a function that appears under several names only when the entries
            // compare equal. Two different functions with the same GdcObjectNumber make
            // ToDictionary throw ArgumentException.
            remoteFunctionsByAcyclicAddress = funcMetaModel.FunctionMetaModel.RemoteFunctionsByName.Values
                .Distinct()
                .ToDictionary(x => x.GdcObjectNumber);
        }

        /// <summary>
        /// Returns a label for one telegram, or string.Empty when the DM model is invalid, nothing
        /// matches, or an ErrorException is logged. Exceptions of any other type propagate to the
        /// caller. The pointer is only read, and i32ColorEnum is changed only to flag failures.
        /// </summary>
        public static string sAnalyse(ref IntPtr ptrGdcTelegram, bool boTooltip, ref int i32ColorEnum)
        {          
            try
            {
                // Requires vInit to have completed, since DmLayer.dmMetaModel is dereferenced
                // here.
                if (DmLayer.dmMetaModel.IsValid)
                {
                    // Stored before any formatting so that later sStructToString calls pick the
                    // multi-line or single-line layout.
                    _boTooltip = boTooltip;

                    // structures for telegram representation
                    GdcTelegram tGdcTelegram = (GdcTelegram)Marshal.PtrToStructure(ptrGdcTelegram, typeof(GdcTelegram));

                    //broadcast telegram, device to master
                    if (tGdcTelegram.type == GdcTelegramType.TELEGRAM_BROADCAST)
                    {
                        //Analyse call of read / write acces.
                        if (DmLayer.dmMetaModel.ParameterMetaModel.MappingGdcToId.ContainsKey((UInt32)tGdcTelegram.objectNo))
                        {

                            string returnString = string.Empty;

                            // The object number maps to a parameter id, the parameter to its
                            // block, and the block to its component; these give the
                            // "BlockTypeComponent.Parameter" label.
                            JALDETO.Metamodel.Parameter.Parameter p = DmLayer.dmMetaModel.ParameterMetaModel.ParametersById[DmLayer.dmMetaModel.ParameterMetaModel.MappingGdcToId[((UInt32)tGdcTelegram.objectNo)]];
                            
                            Block b = DmLayer.dmMetaModel.ComponentMetaModel.BlocksById[p.BlockId];

                            Component c = DmLayer.dmMetaModel.ComponentMetaModel.ComponentById[b.ComponentId];

                            // The low two bits of the control byte choose the text: 0 shows a
                            // read, and any nonzero value shows a write with its decoded value
                            // (0x21 gives 1).
                            if ((tGdcTelegram.controlByte & 0x3) == 0)
                            {
                                returnString += "Read " + b.Type + c.LabelShort + "." + p.LabelSourceFull;
                            }
                            else
                            {
                                returnString += "Write " + b.Type + c.LabelShort + "." + p.LabelSourceFull;

                                // The value is decoded from dataCount bytes of rawData starting at
                                // dataOffset, with enum values translated through the HMI model.
                                returnString += " = " + DmLayer.dmMetaModel.GetActualValue(p, tGdcTelegram.rawData.Skip(tGdcTelegram.dataOffset).Take(tGdcTelegram.dataCount).ToArray(), hmiMetaModel.TranslationMetaModel.TranslatedEnumById);

                                // A decoding failure is detected only by the marker text in the
                                // returned string, and it sets the colour to FAILURE.
                                if (returnString.Contains("ERROR: Invalid payload size."))
                                {
                                    i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                }       
                            }


                            return returnString;
                        }
                        //remote function
                        else if (remoteFunctionsByAcyclicAddress.ContainsKey((uint)(ushort)tGdcTelegram.objectNo) && (tGdcTelegram.controlByte & 0x3) == 0x01)
                        {
                            // The object number is cut to its low 16 bits before the lookup, so
                            // 0x12345 would be looked up as 0x2345.
                            JALDETO.Metamodel.RemoteFunction.RemoteFunction f = remoteFunctionsByAcyclicAddress[(uint)(ushort)tGdcTelegram.objectNo];

                            string returnString = f.Label + " (" + f.FunctionName + ")";

                            //add possible parameter(s), consider their individual number of bytes
                            if (f.ArgumentTypes.Count == 1)
                            {
                                switch (f.ArgumentTypes[0])
                                {
                                    case "int32_t":
                                    case "float":
                                        if (tGdcTelegram.dataCount != 4)
                                        {
                                            returnString += " ERROR: Invalid payload size. Expected size is 4 Byte.";
                                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                            return returnString;
                        }

                        //special function
                        else if (remoteFunctionsSpecialByAcyclicAddress.ContainsKey((uint)(ushort)tGdcTelegram.objectNo) && (tGdcTelegram.controlByte & 0x3) == 0x01)
                        {
                            // Resolved and size-checked like the regular remote functions, but
                            // only when the regular lookup missed.
                            JALDETO.Metamodel.RemoteFunction.RemoteFunction f = remoteFunctionsSpecialByAcyclicAddress[(uint)(ushort)tGdcTelegram.objectNo];

                            string returnString = f.Label + " (" + f.FunctionName + ")";

                            //add possible parameter(s), consider their individual number of bytes
                            if (f.ArgumentTypes.Count == 1)
                            {
                                switch (f.ArgumentTypes[0])
                                {
                                    case "int32_t":
                                    case "float":
                                        if (tGdcTelegram.dataCount != 4)
                                        {
                                            returnString += " ERROR: Invalid payload size. Expected size is 4 Byte.";
                                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                            return returnString;
                        }

                        //other functions
                        {
                            // Fixed object numbers are named only when the low control bits equal
                            // 1. Any other combination breaks out and ends as an empty string.
                            switch (tGdcTelegram.objectNo)
                            {
                                //open edit session
                                case 4354:
                                    if ((tGdcTelegram.controlByte & 0x3) == 0x01)
                                    {
                                        return "Open edit session";
                                    }
                                    break;

                                //close edit session with DM return
                                case 4355:
                                    if ((tGdcTelegram.controlByte & 0x3) == 0x01)
                                    {
                                        return "Close edit session";
                                    }
                                    break;

                                //Open SIL editing session
                                case 4356:
                                    if ((tGdcTelegram.controlByte & 0x3) == 0x01)
                                    {
                                        return "Open SIL edit session";
                                    }
                                    break;

                                //Write factory defaults into edit session
                                case 4374:
                                    if ((tGdcTelegram.controlByte & 0x3) == 0x01)
                                    {
                                        return "Write factory defaults to edit instance";
                                    }
                                    break;

                                //Set login role
                                case 4391:
                                    if ((tGdcTelegram.controlByte & 0x3) == 0x01)
                                    {
                                        string returnString = "Set login role";
                                        
                                        // Set login role carries a 4-byte payload; any other size
                                        // appends the error and sets FAILURE.
                                        if (tGdcTelegram.dataCount != 4)
                                        {
                                            returnString += " ERROR: Invalid payload size. Expected size is 4 Byte.";
                                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                        }
                                        return returnString;
                                    }
                                    break;

                            }
                        }
                    }
                    //replies, master to device
                    else if (tGdcTelegram.type == GdcTelegramType.TELEGRAM_ACYCLIC_RESPONSE)
                    {
                        // Responses are distinguished by the full control byte: 0x0A is a delayed
                        // reply, while 0x00, 0x21 and 0x22 go to the protocol analysers.
                        switch (tGdcTelegram.controlByte)
                        {
                            //delayed response is prepared
                            case (int)TwoWirePlugin.GdcBroadcastControlByte.DELAYED_RESPONSE:
                                {
                                    string returnString = string.Empty;

                                    if (DmLayer.dmMetaModel.ParameterMetaModel.MappingGdcToId.ContainsKey((UInt32)tGdcTelegram.objectNo))
                                    {
                                        // The first payload byte is the reply code shown by name.
                                        // The byte at dataOffset + 1 is not displayed.
                                        byte replyByte = tGdcTelegram.rawData[tGdcTelegram.dataOffset];

                                        returnString += ((TwoWirePlugin.GdcStandardControlByte)replyByte).ToString();

                                        switch (replyByte)
                                        {

                                            //DM error returned
                                            case (int)TwoWirePlugin.GdcStandardControlByte.ERROR_NOT_SUPPORTED:
                                                {
                                                    // The DM result sits at dataOffset + 2 and is read
                                                    // only when more than two bytes arrived; with
                                                    // dataCount 3 it is the last byte. FAILURE is set
                                                    // either way.
                                                    if (tGdcTelegram.dataCount > 2)
                                                    {
                                                        byte u8DmResult = tGdcTelegram.rawData[tGdcTelegram.dataOffset + 2];

                                                        returnString += ", DM: " + ((DmLayer.DmResults)u8DmResult).ToString();
                                                    }

                                                    i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                                }
                                                break;

                                            //object specific success return code 
                                            case (int)TwoWirePlugin.GdcStandardControlByte.FINAL_DONE:
                                                {
                                                    //read return
                                                    if (tGdcTelegram.dataCount > 2 && tGdcTelegram.rawData[tGdcTelegram.dataOffset + 2] != 0)
                                                    {
                                                        JALDETO.Metamodel.Parameter.Parameter p = DmLayer.dmMetaModel.ParameterMetaModel.ParametersById[DmLayer.dmMetaModel.ParameterMetaModel.MappingGdcToId[((UInt32)tGdcTelegram.objectNo)]];

                                                        Block b = DmLayer.dmMetaModel.ComponentMetaModel.BlocksById[p.BlockId];

                                                        Component c = DmLayer.dmMetaModel.ComponentMetaModel.ComponentById[b.ComponentId];

                                                        returnString += ", " + b.Type + c.LabelShort + "." + p.LabelSourceFull + " = " + DmLayer.dmMetaModel.GetActualValue(p, tGdcTelegram.rawData.Skip(tGdcTelegram.dataOffset + 2).Take(tGdcTelegram.dataCount - 2).ToArray(), hmiMetaModel.TranslationMetaModel.TranslatedEnumById);

                                                        if (returnString.Contains("ERROR: Invalid payload size."))
                                                        {
                                                            i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                                        }
                                                    }
                                                }
                                                break;

                                                default:
                                                    break;
                                        }
                                        return returnString;
                                    }

                                    //special functions
                                    else if (tGdcTelegram.objectNo == 1310
                                        || tGdcTelegram.objectNo == 2306
                                        || tGdcTelegram.objectNo == 2360
                                        || tGdcTelegram.objectNo == 4354
                                        || tGdcTelegram.objectNo == 4355
                                        || tGdcTelegram.objectNo == 4356
                                        || tGdcTelegram.objectNo == 4374
                                        || tGdcTelegram.objectNo == 4375
                                        || tGdcTelegram.objectNo == 4376
                                        || tGdcTelegram.objectNo == 4377
                                        || tGdcTelegram.objectNo == 4400
                                    )
                                    {
                                        // Fixed objects use the same reply-code byte as
                                        // parameters, but the DM detail depends on exact payload
                                        // sizes below.
                                        byte replyByte = tGdcTelegram.rawData[tGdcTelegram.dataOffset];

                                        returnString +=((TwoWirePlugin.GdcStandardControlByte)replyByte).ToString();

                                        switch (replyByte)
                                        {
                                            //DM error returned
                                            case (byte)GdcStandardControlByte.ERROR_NOT_SUPPORTED:
                                                // Exactly three bytes carry a DM result at
                                                // dataOffset + 2; other sizes fall through to the
                                                // close-session layout or to no detail.
                                                if (tGdcTelegram.dataCount == 3)
                                                {
                                                    byte u8DmResult = tGdcTelegram.rawData[tGdcTelegram.dataOffset + 2];

                                                    returnString += ", DM: " + ((DmLayer.DmResults)u8DmResult).ToString();
                                                }

                                                else if (tGdcTelegram.objectNo == 4355)
                                                {
                                                    // For closing an edit session, a 4-byte reply adds a
                                                    // 1-based check-cluster number at dataOffset + 3.
                                                    // Cluster 2 names ElementAt(1) in CheckClusters
                                                    // order, while 0 or a number above the count prints
                                                    // "unknown".
                                                    if (tGdcTelegram.dataCount == 4)
                                                    {
                                                        byte u8DmResult = tGdcTelegram.rawData[tGdcTelegram.dataOffset + 2];

                                                        byte u8ClusterNumber = tGdcTelegram.rawData[tGdcTelegram.dataOffset + 3];

                                                        if (u8ClusterNumber > 0 && u8ClusterNumber <= DmLayer.dmMetaModel.ParameterMetaModel.CheckClusters.Count)
                                                        {
                                                            returnString += ", DM: " + (DmLayer.DmResults)u8DmResult + ", check cluster " + DmLayer.dmMetaModel.ParameterMetaModel.CheckClusters.ElementAt(u8ClusterNumber - 1).Value.Label;
                                                        }
                                                        else
                                                        {
                                                            returnString += ", DM: " + (DmLayer.DmResults)u8DmResult + ", check cluster is unknown";
                                                        }
                                                    }                                                 
                                                }

                                                // FAILURE is set for every not-supported reply,
                                                // whether or not any DM detail was added.
                                                i32ColorEnum = (int)TwoWirePlugin.GdcColorEnum.FAILURE;
                                                break;

                                            //success with DM return
                                            case (byte)GdcStandardControlByte.FINAL_DONE:
                                                // A successful reply adds its DM result only for
                                                // exactly three bytes and leaves the colour
                                                // unchanged.
                                                if (tGdcTelegram.dataCount == 3)
                                                {
                                                    byte u8DmResult = tGdcTelegram.rawData[tGdcTelegram.dataOffset + 2];

                                                    returnString += ", DM: " + ((DmLayer.DmResults)u8DmResult).ToString();
                                                }
                                                break;

                                            default:
                                                break;
                                        }

                                        return returnString;
                                    }
                                    
                                    // A delayed response for an unmapped, unlisted object leaves
                                    // the switch and ends as an empty string.
                                    break;
                                }

                            //messages and requests: load protocol or fragmented object download
                            case (int)TwoWirePlugin.GdcBroadcastControlByte.MESSAGE_STRING:
                            case (int)TwoWirePlugin.GdcBroadcastControlByte.REQUEST_WRITE:
                            case (int)TwoWirePlugin.GdcBroadcastControlByte.REQUEST_READ:
                                // Sub-number 0 marks the load protocol; any other sub-number is
                                // handed to the fragment layer with a starting argument of 0 and
                                // the same colour reference.
                                if (tGdcTelegram.subNo == 0)
                                {
                                    return LoadProtocol.sAnalyse(tGdcTelegram);
                                }

                                return FragLayer.sAnalyse(tGdcTelegram, 0, ref i32ColorEnum);

                            default:
                                break;
                        }
                    }
                }               
            }
            catch(ErrorException e)
            {
                // Only ErrorException is caught and logged here, after which the method returns an
                // empty string.
                LogHelper.log.Error(e.Message, e);
            }

            return string.Empty;
        }

        public static string GetVersion()
        {
            // Before vInit(string) runs, the database part of this text is empty.
            return CommonHelper.GetVersionWithMaxReferenceRevision(Assembly.GetAssembly(typeof(TwoWirePlugin))) + " Loaded Database: " + sDatabaseFileNameWithoutExtension;
        }

        /// <summary>
        /// Lists the public fields of tStruct in the order reflection returns them. Primitive, enum
        /// and string fields pass through the ToString extension with their field name. In tooltip
        /// mode each line is indented and named and lines are joined by newlines; otherwise bare
        /// values are joined by ", ". Other field types use plain ToString with no name in either
        /// mode. A null field value throws.
        /// </summary>
        public static string sStructToString<T>(T tStruct)
        {
            string s = string.Empty;

            string sIndent = "    ";
            System.Reflection.FieldInfo[] a_FieldInfo = tStruct.GetType().GetFields();
            // Counting down lets each branch add a separator only while fields remain, so no
            // separator trails. Fields a = 1 and b = 2 give "1, 2", or two indented lines "a: 1"
            // and "b: 2" in tooltip mode.
            int i32RemainingElementsToBePrinted = a_FieldInfo.Length;

            foreach (System.Reflection.FieldInfo fieldInfo in a_FieldInfo)
            {
                if (fieldInfo.FieldType.IsPrimitive || fieldInfo.FieldType.IsEnum || fieldInfo.FieldType.Name.Equals("String"))
                {
                    if (IsToolTip())
                    {              
                        s += sIndent + fieldInfo.Name + ": " + fieldInfo.GetValue(tStruct).ToString(fieldInfo.Name);

                        if (--i32RemainingElementsToBePrinted > 0)
                        {
                            s += Environment.NewLine;
                        }
                    }
                    else
                    {
                        s += fieldInfo.GetValue(tStruct).ToString(fieldInfo.Name);

                        if (--i32RemainingElementsToBePrinted > 0)
                        {
                            s += ", ";
                        }
                    }
                }
                else
                {
                    s += fieldInfo.GetValue(tStruct).ToString();

                    if (--i32RemainingElementsToBePrinted > 0)
                    {
                        s += IsToolTip() ? Environment.NewLine : ", ";
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Reports the flag stored by the most recent sAnalyse call; it is false until sAnalyse
        /// first runs.
        /// </summary>
        public static bool IsToolTip()
        {
            return _boTooltip;
        }   
    }

    /// <summary>
    /// Settings for a test run. XmlSerializer writes only TotalIterations and TestCode; the
    /// properties marked XmlIgnore exist at run time only, and DisplayName sets the label shown for
    /// each property.
    /// </summary>
    public class TestExport
    {
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.DisplayName("ExecuteTest")]
        public bool boExecuteTest { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.DisplayName("Actual Iteration")]
        public uint u32Actualteration { get; set; }

        /// <summary>
        /// Serialized under the element name TotalIterations instead of the property name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TotalIterations")]
        [System.ComponentModel.DisplayName("Total Iterations")]
        public uint u32TotalIterations { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.DisplayName("Test Name")]
        public string sTestName { get; set; }

        /// <summary>
        /// Serialized as the TestCode element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TestCode")]
        [System.ComponentModel.DisplayName("Test Code")]
        public string sTestCode { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.DisplayName("Test Result")]
        public string sTestResult { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.DisplayName("Description")]
        public string sDescription { get; set; }
    }
}
