/*
 * Builds a protobuf logger meta model, either by parsing one serialized model stream or by
 * converting parsed catalogue rows. For catalogue input, the LoggerMetaModelExt constructor runs
 * four passes in order: event groups into GroupsByLabel, internal events, configurable NAMUR
 * groups, then fixed NAMUR groups. Groups must come first because each event looks up its single
 * event mapping in that label map and copies NAMUR settings from the matching group. The three
 * converter classes check text fields, throw DebugException or ErrorException, log them, and
 * return null so the caller skips that row. Parse and format exceptions are not caught and abort
 * construction. The finished model can be written to disk as binary plus JSON or serialized into
 * memory streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Security.Policy;
using System.Text.RegularExpressions;
using log4net;
using Google.Protobuf.Collections;
using Google.Protobuf;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.LogEvent;
using Group = JALDETO.Metamodel.LogEvent.Group;
using MetaModel = JALDETO.Metamodel.LogEvent.MetaModel;

namespace TwoWireTools
{
    /// <summary>
    /// Flat row of one log entry for XML serialization and grid display. XmlElement names set the
    /// serialized element names, so renaming them changes the XML layout that existing files use.
    /// </summary>
    public class LoggerEventExport
    {
        [XmlElement("Timestamp"), DisplayName("Timestamp")]
        public UInt32 u32TimeStamp { get; set; }

        /// <summary>
        /// XmlIgnore keeps this tooltip out of serialized output; it only feeds the display.
        /// </summary>
        [XmlIgnore]
        public string sTimeStampToolTip { get; set; }

        [XmlElement("NanmurLevel"), DisplayName("NAMUR Level")]
        public string sNamurLevel { get; set; }

        [XmlElement("LogEvent"), DisplayName("Log Event")]
        public string sLogEvent { get; set; }

        [XmlElement("Mcu"), DisplayName("MCU")]
        public string sProducerMcu { get; set; }

        [XmlElement("SpecificNumber"), DisplayName("Specific Number")]
        public string sSpecificNumber { get; set; }

        [XmlIgnore]
        public string sSpecificNumberToolTip { get; set; }

        [XmlElement("IsActive"), DisplayName("Is Active")]
        public bool boIsActive { get; set; }

        [XmlElement("Description"), DisplayName("Description")]
        public string sDescription { get; set; }
    }

    public class LoggerDef
    {
        public enum CondTypes : byte
        {
            Cond_type_FT = 0x00,
            Cond_type_TF = 0x01,
            Cond_type_TP = 0x02,
            Cond_type_FP = 0x03
        }

        /// <summary>
        /// First and Initial share 0, and Recovered and Last share 3, so a First..Last range check
        /// covers the four real states. Converting 0 or 3 to a name may yield either alias.
        /// </summary>
        public enum LogSMState : byte
        {
            LogSMState_First = 0,
            LogSMState_Initial = 0,
            LogSMState_Passed = 1,
            LogSMState_Failed = 2,
            LogSMState_Recovered = 3,
            LogSMState_Last = 3
        }
        
        /// <summary>
        /// Non-zero levels are distinct single bits (0x01, 0x08, 0x10, 0x20, 0x40), so their
        /// numeric order does not follow their declaration order.
        /// </summary>
        public enum CLogNamurLevel : byte
        {   
            LOG_NAMUR_LEVEL_NO = 0,
            LOG_NAMUR_LEVEL_I = 0x40,
            LOG_NAMUR_LEVEL_M = 0x01,
            LOG_NAMUR_LEVEL_S = 0x10,
            LOG_NAMUR_LEVEL_C = 0x20,
            LOG_NAMUR_LEVEL_F = 0x08
        }

        /// <summary>
        /// NodeID_Number_Of_Nodes equals the count of the three real nodes and works as an
        /// exclusive upper bound, not as a node.
        /// </summary>
        public enum NodeID : byte
        {
            NodeID_Supp = 0x0,
            NodeID_Main = 0x1,
            NodeID_Sens = 0x2,
            NodeID_Number_Of_Nodes = 0x3
        }

       

        public enum tTelegramDiscriminator : byte
        {
            ER = 0,
            OTC = 1,
        }

        /// <summary>
        /// Pack = 1 with these explicit widths gives fixed offsets: event number 0–1, level 2,
        /// active 3, timestamp 4–7, specific number 8–11, producer 12, padding 13–15. That is 16
        /// bytes in total, so reordering or resizing a field changes the byte layout this struct
        /// maps to.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct LogHistoryEntry
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            public ushort tEventNumber;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public CLogNamurLevel u32NamurLevel;
            /// <summary>
            /// Marshalled as U1, so the flag takes one byte instead of the default four-byte
            /// Windows BOOL.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public bool boIsActive;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            public uint u32TimeStamp;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
            public uint u32SpecificNumber;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public NodeID tProducerMcu;
            /// <summary>
            /// The three private padding bytes fill the struct out to 16 bytes.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            byte bPadding1;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            byte bPadding2;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            byte bPadding3;
        }
    }

    public class NamurGroupExt
    {
        /// <summary>
        /// Turns one parsed NAMUR group row into a NamurGroup and returns null when it is rejected.
        /// An empty name is logged at debug level, and a name with characters outside the pattern
        /// is logged as an error. Neither reaches the caller. A non-numeric sIndex or one above 255
        /// makes Convert.ToByte throw, and that exception is not caught here.
        /// </summary>
        public static NamurGroup GetNamurGroup(ParsedNamurGroup tParsedNamurGroup)
        {
            try
            {
                NamurGroup _namurGroup = new NamurGroup();
                // The whole string must be one or more ASCII letters, digits or underscores.
                // "Group_1" passes, while "Group 1" or "Grüppe" fail.
                Regex reMetamodel = new Regex(@"(^[a-zA-Z0-9_]+$)");

                if (String.IsNullOrEmpty(tParsedNamurGroup.sName))
                {
                    throw new DebugException("Name of NAMUR group is null or empty");
                }
                else
                {
                    if (reMetamodel.IsMatch(tParsedNamurGroup.sName))
                    {
                        _namurGroup.Label = tParsedNamurGroup.sName;
                    }
                    else
                    {
                        throw new ErrorException("NAMUR Group " + tParsedNamurGroup.sName + " contains non-permitted characters");
                    }
                }

                // Convert.ToByte returns 0 for a null string, so a row without an index gets Id 0
                // instead of failing.
                _namurGroup.Id = Convert.ToByte(tParsedNamurGroup.sIndex);

                _namurGroup.DisplayMessage = tParsedNamurGroup.sDisplayMessageHmi;
                
                return _namurGroup;
            }
            catch (DebugException e)
            {
                LogHelper.log.Debug(e.Message, e);
                return null;
            }
            catch (ErrorException e)
            {
                LogHelper.log.Error(e.Message, e);
                return null;
            }
        }
    }

    public class LoggerGroup
    {
        /// <summary>
        /// Converts one event group row into a Group, or returns null when it is rejected or
        /// switched off. All string comparisons are exact and case-sensitive, so "release" counts
        /// as an unknown configuration. When relevance is Disable, the NAMUR group fields and the
        /// group and event numbers stay at their protobuf defaults. The label is only checked for
        /// emptiness, not against the pattern, because the constructor uses it as the key that
        /// events refer to.
        /// </summary>
        public static Group GetLoggerGroup(ParsedEventGroup parsedEventGroup)
        {
            try
            {

                Group _loggerGroup = new Group();
                Regex reMetamodel = new Regex(@"(^[a-zA-Z0-9_]+$)");

                if (!String.IsNullOrEmpty(parsedEventGroup.sEventName))
                {
                    _loggerGroup.Label = parsedEventGroup.sEventName;
                }
                else
                {
                    throw new ErrorException("Event name of internal event is null or emptry");
                }

                switch (parsedEventGroup.sConfiguration)
                {
                    case "Release":
                        _loggerGroup.Configuration = Configuration.Release;
                        break;
                    case "Debug":
                        _loggerGroup.Configuration = Configuration.Debug;
                        break;
                    case "OFF":
                        _loggerGroup.Configuration = Configuration.Off;
                        // The configuration is set just before the throw, but the object is
                        // dropped. "OFF" only leads to a debug log entry and a null result, so
                        // switched-off groups never enter GroupsByLabel.
                        throw new DebugException("Internal event " + _loggerGroup.Label + " is ignored because configuration is set to off");
                    default:
                        throw new ErrorException(_loggerGroup.Label + ", Configuration: Value " + parsedEventGroup.sConfiguration + " is unknown");
                }

                switch (parsedEventGroup.sNamurRelevance)
                {
                    case "Enable":
                        _loggerGroup.NamurRelevance = NamurRelevance.Enable;
                        break;
                    case "Disable":
                        _loggerGroup.NamurRelevance = NamurRelevance.Disable;
                        break;
                    default:
                        throw new ErrorException(_loggerGroup.Label + ", NAMUR Relevance: Value " + parsedEventGroup.sNamurRelevance + " is unknown");
                }


                if (_loggerGroup.NamurRelevance == NamurRelevance.Enable)
                {

                    // A fixed level takes precedence. If both columns are filled, only the fixed
                    // level is stored and the configurable one is ignored without being checked.
                    if (!String.IsNullOrEmpty(parsedEventGroup.sNamurGroupsFixedLevel))
                    {
                        if (reMetamodel.IsMatch(parsedEventGroup.sNamurGroupsFixedLevel))
                        {
                            _loggerGroup.NamurGroupsFixedLevel = parsedEventGroup.sNamurGroupsFixedLevel;
                        }
                        else
                        {
                            throw new ErrorException(_loggerGroup.Label + ": NAMUR Groups (fixed level) contains non-permitted characters");
                        }
                    }
                    else if (!String.IsNullOrEmpty(parsedEventGroup.sNamurGroupsConfigurableLevel))
                    {
                        if (reMetamodel.IsMatch(parsedEventGroup.sNamurGroupsConfigurableLevel))
                        {
                            _loggerGroup.NamurGroupsConfigurableLevel = parsedEventGroup.sNamurGroupsConfigurableLevel;
                        }
                        else
                        {
                            throw new ErrorException(_loggerGroup.Label + ": NAMUR Groups (configurable level) contains non-permitted characters");
                        }
                    }
                    else
                    {
                        throw new ErrorException(_loggerGroup.Label + ": NAMUR Groups (fixed level) and NAMUR Groups (configurable level) are null or empty");
                    }

                    // Byte.Parse limits both numbers to 0–255 before widening. "12" becomes 12u,
                    // and "300" throws an OverflowException that is not caught here, so it escapes
                    // to the constructor.
                    _loggerGroup.GroupNo = Convert.ToUInt32(Byte.Parse(parsedEventGroup.sGroupNr));
                    _loggerGroup.EventNo = Convert.ToUInt32(Byte.Parse(parsedEventGroup.sEventNr));
                }

                return _loggerGroup;
            }
            catch (DebugException e)
            {
                LogHelper.log.Debug(e.Message, e);
                return null;
            }
            catch (ErrorException e)
            {
                LogHelper.log.Error(e.Message, e);
                return null;
            }
        }
    }
    
    public class LoggerEvent
    {
        /// <summary>
        /// Converts one internal event row into an Event carrying the given id, or returns null
        /// when the row is rejected. NAMUR data comes from one of three sources. If the mapping
        /// names a group in eventGroups, the data is copied from that group. If the mapping is the
        /// literal "One to one", the event's own columns are used. Any other value gets a dummy
        /// symbol and a warning, but the event is still returned. The repetitive-mode rule is
        /// checked last because it depends on both the mapping and the relevance.
        /// </summary>
        public static Event GetLoggerEvent(uint id, ParsedInternalEvent parsedInternalEvent, MapField<string, Group> eventGroups)
        {
            try
            {

                Event _loggerEvent = new Event();
                _loggerEvent.Id = id;
                Regex reMetamodel = new Regex(@"(^[a-zA-Z0-9_]+$)");


                if (!String.IsNullOrEmpty(parsedInternalEvent.sEventName))
                {
                    _loggerEvent.Label = parsedInternalEvent.sEventName;
                }
                else
                {
                    // Unlike groups, an event without a name is logged only at debug level.
                    throw new DebugException("Event name of internal event is null or empty");
                }

                switch (parsedInternalEvent.sConfiguration)
                {
                        case "Release":
                            _loggerEvent.Configuration = Configuration.Release;
                            break;
                        case "Debug":
                            _loggerEvent.Configuration = Configuration.Debug;
                            break;
                        case "OFF":
                            _loggerEvent.Configuration = Configuration.Off;
                            throw new DebugException("Internal event " + _loggerEvent.Label + " is ignored because configuration is set to off");
                        default:
                            throw new ErrorException(_loggerEvent.Label + ", Configuration: Value " + parsedInternalEvent.sConfiguration + " is unknown");
                }


                // Regex.IsMatch throws ArgumentNullException for a null symbol, and that is not
                // caught here.
                if (reMetamodel.IsMatch(parsedInternalEvent.sSymbolGlobal))
                {
                    _loggerEvent.SymbolGlobalInternal = parsedInternalEvent.sSymbolGlobal;
                }
                else
                {
                    throw new ErrorException(_loggerEvent.Label + ": Symbol (global) contains non-permitted characters");
                }

                switch (parsedInternalEvent.sUpdateMode)
                {
                    case "Differential":
                    // Both spellings give the same Differential mode.
                    case "Symm-Differential":
                        _loggerEvent.UpdateMode = RLogMode.Differential;
                        break;
                    case "Repetitive":
                        _loggerEvent.UpdateMode = RLogMode.Repetitive;
                        break;
                    default:
                        throw new ErrorException(_loggerEvent.Label + ": Update Mode " + parsedInternalEvent.sUpdateMode + " is unknown");
                }

                _loggerEvent.ProducerMcu = parsedInternalEvent.sProducerMcu;

                _loggerEvent.ProducerComponent = parsedInternalEvent.sProducerComponent;
                
                if (reMetamodel.IsMatch(parsedInternalEvent.sSymbolLocal))
                {
                    _loggerEvent.SymbolLocal = parsedInternalEvent.sSymbolLocal;
                }
                else
                {
                    throw new ErrorException(_loggerEvent.Label + ": Symbol (local) contains non-permitted characters");
                }

                _loggerEvent.Description = parsedInternalEvent.sDescription;

                switch (parsedInternalEvent.sPersistentStorage)
                {
                    case "Yes":
                        _loggerEvent.PersistentStorage = true;
                        break;
                    case "No":
                        _loggerEvent.PersistentStorage = false;
                        break;
                    default:
                        throw new ErrorException(_loggerEvent.Label + ": Persistent storage value " + parsedInternalEvent.sPersistentStorage + " is unknown");
                }

                _loggerEvent.SingleEventMapping = parsedInternalEvent.sSingleEventMapping;

                // The group lookup runs before the "One to one" test, so a group labelled "One to
                // one" would take that branch instead.
                if (eventGroups.ContainsKey(_loggerEvent.SingleEventMapping))
                {
                    Group tmpGroup = eventGroups[_loggerEvent.SingleEventMapping];
                    _loggerEvent.NamurRelevance = tmpGroup.NamurRelevance;
                    _loggerEvent.NamurGroupsFixedLevel = tmpGroup.NamurGroupsFixedLevel;
                    _loggerEvent.NamurGroupsConfigurableLevel = tmpGroup.NamurGroupsConfigurableLevel;
                    _loggerEvent.GroupNo = tmpGroup.GroupNo;
                    _loggerEvent.EventNo = tmpGroup.EventNo;
                    // Derived from the group label: spaces become underscores and the result is
                    // upper-cased, so "Power fail" gives "CLOG_SEV_POWER_FAIL".
                    _loggerEvent.SymbolGlobalSingle = "CLOG_SEV_" + tmpGroup.Label.Replace(" ", "_").ToUpper();
                }
                else if (_loggerEvent.SingleEventMapping == "One to one")
                {

                    switch (parsedInternalEvent.sNamurRelevance)
                    {
                        case "Enable":
                            _loggerEvent.NamurRelevance = NamurRelevance.Enable;
                            break;
                        case "Disable":
                            _loggerEvent.NamurRelevance = NamurRelevance.Disable;
                            break;
                        default:
                            throw new ErrorException(_loggerEvent.Label + ", NAMUR Relevance: Value " + parsedInternalEvent.sNamurRelevance + " is unknown");
                    }

                    if (_loggerEvent.NamurRelevance == NamurRelevance.Enable)
                    {

                        if (!String.IsNullOrEmpty(parsedInternalEvent.sNamurGroupsFixedLevel))
                        {
                            if (reMetamodel.IsMatch(parsedInternalEvent.sNamurGroupsFixedLevel))
                            {
                                _loggerEvent.NamurGroupsFixedLevel = parsedInternalEvent.sNamurGroupsFixedLevel;
                            }
                            else
                            {
                                throw new ErrorException(_loggerEvent.Label + ": NAMUR Groups (fixed level) contains non-permitted characters");
                            }
                        }
                        else if (!String.IsNullOrEmpty(parsedInternalEvent.sNamurGroupsConfigurableLevel))
                        {
                            if (reMetamodel.IsMatch(parsedInternalEvent.sNamurGroupsConfigurableLevel))
                            {
                                _loggerEvent.NamurGroupsConfigurableLevel = parsedInternalEvent.sNamurGroupsConfigurableLevel;
                            }
                            else
                            {
                                throw new ErrorException(_loggerEvent.Label + ": NAMUR Groups (configurable level) contains non-permitted characters");
                            }
                        }
                        else
                        {
                            throw new ErrorException(_loggerEvent.Label + ": NAMUR Groups (fixed level) and NAMUR Groups (configurable level) are null or empty");
                        }

                        // Same 0–255 limit and uncaught parse failures as for groups.
                        _loggerEvent.GroupNo = Convert.ToUInt32(Byte.Parse(parsedInternalEvent.sGroupNr));
                        _loggerEvent.EventNo = Convert.ToUInt32(Byte.Parse(parsedInternalEvent.sEventNr));
                        // Replace changes every occurrence, so "CLOG_EV_TEMP_HIGH" becomes
                        // "CLOG_SEV_TEMP_HIGH". If the global symbol lacks the prefix, it is
                        // copied unchanged.
                        _loggerEvent.SymbolGlobalSingle = _loggerEvent.SymbolGlobalInternal.Replace("CLOG_EV_", "CLOG_SEV_");
                    }
                    else
                    {
                        _loggerEvent.SymbolGlobalSingle = "CLOG_SEV_DUMMY";
                    }
                }
                else
                {
                    _loggerEvent.SymbolGlobalSingle = "CLOG_SEV_DUMMY";
                    LogHelper.log.Warn(_loggerEvent.Label + ": Column Single Event Mapping contains non-permitted value");
                }

                if (_loggerEvent.UpdateMode == RLogMode.Repetitive)
                {
                    // A repetitive event mapped to a group fails here even when the group is
                    // disabled, because the mapping is not "One to one".
                    if (_loggerEvent.SingleEventMapping != "One to one" || _loggerEvent.NamurRelevance != NamurRelevance.Disable)
                    {
                        throw new ErrorException(_loggerEvent.Label + ": For repetitive log events the single event mapping has to be \"One to one\" and the namur relevance has to be disabled");
                    }
                }
                
                _loggerEvent.DisplayMessage = parsedInternalEvent.sDisplayMessage;
                

                return _loggerEvent;
            }
            catch (DebugException e)
            {
                LogHelper.log.Debug(e.Message, e);
                return null;
            }
            catch (ErrorException e)
            {
                LogHelper.log.Error(e.Message, e);
                return null;
            }
        }
    }

    /// <summary>
    /// Wraps a MetaModel together with the name of the source file and a revision number. IsValid
    /// turns true only when a constructor gets through to its end.
    /// </summary>
    public class LoggerMetaModelExt
    {
        /// <summary>
        /// Public field that ImportMetaModel replaces with a newly parsed instance instead of
        /// filling the existing one.
        /// </summary>
        public MetaModel LoggerMetaModel = new MetaModel();

        public bool IsValid { get; private set; }
        
        public uint svnRevision { get; private set; }
        public string fileName { get; private set; }
        
        /// <summary>
        /// Stream-bundle entry point. It always passes revision 0, so GetReferenceString reports
        /// revision 0 for models built this way.
        /// </summary>
        public LoggerMetaModelExt(MemoryStreamStruct stream) : this( stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, stream.fileNames, 0) {}
        
        /// <summary>
        /// filePaths.First() throws on an empty list before any parsing starts. The protobuf branch
        /// does not use the catalogue parser at all. An exception from any pass leaves the object
        /// unbuilt, so IsValid is never seen as false by a caller.
        /// </summary>
        public LoggerMetaModelExt(List<Stream> streams, bool isProtoFile, List<string> filePaths, uint svnRevision)
        {
            fileName = Path.GetFileName(filePaths.First());
            this.svnRevision = svnRevision;
            
            if (isProtoFile)
            {
                ImportMetaModel(streams);
            }
            else
            {
                var parser = new LoggerCatalogueParser(streams.First(), filePaths.First());
                if (!parser.IsValid)
                {
                    throw new Exception("LoggerCatalogueParser is invalid");
                }

                var eventGroups = parser.GetEventGroups();
                foreach (ParsedEventGroup parsedEventGroup in eventGroups)
                {
                    Group loggerGroup = LoggerGroup.GetLoggerGroup(parsedEventGroup);
                    if (loggerGroup != null)
                    {
                        // Adding a label that is already present throws, and nothing catches it
                        // here, so duplicate group labels abort the whole constructor.
                        LoggerMetaModel.GroupsByLabel.Add(loggerGroup.Label, loggerGroup);
                    }
                }

                // Counts accepted events only, so ids stay dense. If the second of three rows is
                // rejected, the third gets id 1.
                uint count = 0;

                var events = parser.GetInternalEvents();
                foreach (ParsedInternalEvent parsedInternalEvent in events)
                {
                    // Passes the map filled above, so events can only see groups that were
                    // accepted.
                    Event internalEvent = LoggerEvent.GetLoggerEvent(count, parsedInternalEvent, LoggerMetaModel.GroupsByLabel);
                    if (internalEvent != null)
                    {
                        LoggerMetaModel.Events.Add(internalEvent);
                        ++count;
                    }
                }

                var parsedNamurGroups = parser.GetConfigNamurGroups();
                var namurGroups = new List<NamurGroup>();
                foreach (ParsedNamurGroup parsedNamurGroup in parsedNamurGroups)
                {
                    NamurGroup ng = NamurGroupExt.GetNamurGroup(parsedNamurGroup);
                    if (ng != null)
                    {
                        namurGroups.Add(ng);
                    }
                }
                // Sorting by Id gives a stable output order. OrderBy is stable, so groups with
                // equal Ids keep their parsed order.
                foreach (var ng in namurGroups.OrderBy(x => x.Id).ToList())
                {
                    LoggerMetaModel.ConfigNamurGroups.Add(ng);
                }

                var parsedFixedNamurGroups = parser.GetFixedNamurGroups();
                var fixedNamurGroups = new List<NamurGroup>();
                foreach (ParsedNamurGroup parsedNamurGroup in parsedFixedNamurGroups)
                {
                    NamurGroup ng = NamurGroupExt.GetNamurGroup(parsedNamurGroup);
                    if (ng != null)
                    {
                        fixedNamurGroups.Add(ng);
                    }
                }
                foreach (var ng in fixedNamurGroups.OrderBy(x => x.Id).ToList())
                {
                    LoggerMetaModel.FixedNamurGroups.Add(ng);
                }
            }
            
            IsValid = true;
        }

        
        /// <summary>
        /// Yields text such as "model.pb SVN revision 0".
        /// </summary>
        public string GetReferenceString()
        {
            return fileName + " SVN revision " + svnRevision;
        }
        
        /// <summary>
        /// Requires exactly one path. It creates the target directory, then writes the binary
        /// model, overwriting any existing file. A JSON copy with the same base name goes next to
        /// it, so "out/model.pb" also produces "out/model.json".
        /// </summary>
        public void ExportMetaModel(List<string> protoFilePaths)
        {
            if (protoFilePaths.Count != 1)
            {
                throw new Exception("Failed to export system meta model");
            }
            
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(protoFilePaths[0])));

            // Write protobuf file
            using (var output = File.Create(protoFilePaths[0]))
            {
                LoggerMetaModel.WriteTo(output);
            }

            // Write JSON file
            using (StreamWriter streamWriter = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[0]), Path.GetFileNameWithoutExtension(protoFilePaths[0]) + ".json")))
            {
                streamWriter.WriteLine(JsonFormatter.ToDiagnosticString(LoggerMetaModel));
            }
        }
        
        /// <summary>
        /// Accepts exactly one stream. The stream is rewound to position 0 first, so a stream that
        /// was just written, such as one from GetProtoStreams, is read from its start. A model with
        /// no events is treated as a failed import.
        /// </summary>
        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 1)
            {
                throw new Exception("Failed to import system meta model");
            }

            protoStreams[0].Position = 0;
            
            LoggerMetaModel = JALDETO.Metamodel.LogEvent.MetaModel.Parser.ParseFrom(protoStreams[0]);

            if (LoggerMetaModel.Events.Count == 0)
            {
                throw new Exception("Failed to import system meta model");
            }
        }
        
        /// <summary>
        /// Serializes the current model into a new MemoryStream and pairs it with the first path.
        /// An empty path list throws. The stream is left positioned at its end, which
        /// ImportMetaModel handles by rewinding before it parses.
        /// </summary>
        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            var memwrap = new MemoryStreamStruct();
            
            MemoryStream ms = new MemoryStream();
            
            LoggerMetaModel.WriteTo(ms);

            memwrap.memoryStreams.Add(ms);
            memwrap.fileNames.Add(protoFilePaths[0]);
            return memwrap;
        }
    }
}
