/*
 * Builds the metadata as four protobuf sections: components with blocks, enums, parameters with
 * units, structs and clusters, and system nodes. It gets them either by running a fixed chain of
 * Init steps over a DataCatalogueParser or by parsing four serialized streams. The catalogue chain
 * must run in order, because blocks look up components, parameters look up blocks, enums and
 * system nodes, and derive-cluster edges need the filled parameter id lists. ExportMetaModel,
 * GetProtoStreams and ImportMetaModel all use the same four-slot order: component, enum,
 * parameter, system. The GetActualValue, GetRawValue and ConvertDefaultValueFromRaw2Export methods
 * translate between byte payloads and text per data type, and Validate checks one exported entry
 * against the loaded model.
 */
#region Using Directives
using Google.Protobuf;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.Enum;
using JALDETO.Metamodel.Parameter;
using JALDETO.Metamodel.Translation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MetaModel = JALDETO.Metamodel.Enum.MetaModel;
using Enum = JALDETO.Metamodel.Enum;
using Parameter = JALDETO.Metamodel.Parameter;
#endregion

namespace TwoWireTools
{
    /// <summary>
    /// Holds the four meta model sections as public fields plus the load result. An instance is
    /// usable only when IsValid is true, because constructor failures are logged and swallowed and
    /// may leave sections partly filled.
    /// </summary>
    public class DmMetaModelExt
    {
        #region Public Properties

        /// <summary>
        /// Starts empty so InitComponents and InitBlocks can add to it. ImportMetaModel replaces
        /// the whole object with the parsed one, so references taken before an import still point
        /// to the discarded instance.
        /// </summary>
        public JALDETO.Metamodel.Component.MetaModel ComponentMetaModel = new JALDETO.Metamodel.Component.MetaModel();
        /// <summary>
        /// Filled by InitDmEnums with the catalogue enums plus one enum built from all units. It is
        /// also the enum lookup handed to ParameterExt.NewInstance.
        /// </summary>
        public JALDETO.Metamodel.Enum.MetaModel EnumMetaModel = new JALDETO.Metamodel.Enum.MetaModel();
        /// <summary>
        /// Receives units, structs, group, check and derive clusters, then parameters and the
        /// GDC-number-to-id map. GetActualValue, GetRawValue and Validate all resolve parameters
        /// through MappingGdcToId and then ParametersById here.
        /// </summary>
        public JALDETO.Metamodel.Parameter.MetaModel ParameterMetaModel = new JALDETO.Metamodel.Parameter.MetaModel();
        /// <summary>
        /// Replaced in the constructor by the system model passed in. On the proto path
        /// ImportMetaModel overwrites it again with the fourth stream, so there the argument only
        /// decides whether loading may start.
        /// </summary>
        public JALDETO.Metamodel.System.MetaModel SystemMetaModel = new JALDETO.Metamodel.System.MetaModel();

        /// <summary>
        /// Set true only at the very end of a fully successful load; every failed step, whether it
        /// throws or returns false, leaves it false.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Only read by GetReferenceString; the MemoryStreamStruct constructor always passes 0.
        /// </summary>
        public uint SvnRevision { get; private set; }

        /// <summary>
        /// Name part of the first entry in the path list, without its directories.
        /// </summary>
        public string FileName { get; private set; }

        #endregion

        #region Private Properties

        /// <summary>
        /// Keeps this default unless the catalogue path succeeds. Because the default contains
        /// "CG", GetLayoutId then yields its first four characters, "UNKN".
        /// </summary>
        private string cgNumberDetect = "UNKNOWN_CG";

        /// <summary>
        /// Replaced by the catalogue's device name only after every Init step succeeded; the proto
        /// path always keeps this default.
        /// </summary>
        private string deviceName = "UNKNOWN_DEVICE";

        /// <summary>
        /// Pairs of (id of a parameter naming a derive cluster, id of a parameter listed in that
        /// cluster). Only InitDeriveClusterEdges fills it, on the catalogue path, so it stays empty
        /// after a proto load.
        /// </summary>
        private List<Tuple<uint, uint>> deriveClusterEdges = new List<Tuple<uint, uint>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Forwards a bundle of memory streams, its proto flag and its file names to the main
        /// constructor with revision 0. The streams are taken in list order, which must match the
        /// component, enum, parameter, system order that GetProtoStreams produces.
        /// </summary>
        public DmMetaModelExt(MemoryStreamStruct stream, SystemMetaModelExt systemMetaModel)
            : this(stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, systemMetaModel, stream.fileNames, 0)
        {
        }

        /// <summary>
        /// Chooses between proto import and catalogue parsing by isProtoFile. filePaths is read
        /// only for its first entry, and on the catalogue path only the first stream is used.
        /// </summary>
        public DmMetaModelExt(List<Stream> streams, bool isProtoFile, SystemMetaModelExt systemMetaModel, List<string> filePaths, uint u32SvnRevision)
        {
            // Everything inside is caught below, so load errors never escape the constructor;
            // callers must check IsValid instead.
            try
            {
                // First() throws on an empty path list; that exception is caught below and the
                // model stays invalid.
                FileName = Path.GetFileName(filePaths.First());
                SvnRevision = u32SvnRevision;

                // The system model must be valid before anything else, since InitBlocks and
                // InitDmParameters resolve system nodes from it.
                if (systemMetaModel == null || !systemMetaModel.IsValid)
                {
                    throw new Exception("SystemMetaModel is null or invalid");
                }
                SystemMetaModel = systemMetaModel.SystemMetaModel;

                if (isProtoFile)
                {
                    // Exactly four streams are required, one per section, in the order
                    // ImportMetaModel reads them.
                    if (streams.Count != 4)
                    {
                        throw new Exception("Failed to load DM meta model from proto files");
                    }
                    ImportMetaModel(streams);
                    // Runs InitStructObject on every imported struct before the model is marked
                    // valid; the catalogue branch below has no such step.
                    foreach (var tStruct in ParameterMetaModel.Structs.Values)
                    {
                        StructExt.InitStructObject(tStruct);
                    }
                    IsValid = true;
                }
                else
                {
                    // Only the first stream and the first path reach the parser; any further
                    // streams are ignored on this path.
                    DataCatalogueParser dataCatalogueParser = new DataCatalogueParser(streams.First(), filePaths.First());
                    if (!dataCatalogueParser.IsValid)
                    {
                        throw new Exception("DataCatalogueParser is invalid");
                    }

                    // The && chain stops at the first step that returns false, and a step that
                    // throws jumps to the catch. The order matters because each step reads what
                    // earlier ones filled: InitBlocks finds components by LabelShort,
                    // InitDmParameters walks the blocks and uses the enums, and
                    // InitDeriveClusterEdges needs the block parameter lists.
                    if (InitComponents(dataCatalogueParser)
                    && InitBlocks(dataCatalogueParser)
                    && InitDmEnums(dataCatalogueParser) 
                    && InitDmStructs(dataCatalogueParser) 
                    && InitDmGroups(dataCatalogueParser)
                    && InitCheckClusters(dataCatalogueParser)
                    && InitDeriveClusters(dataCatalogueParser)
                    && InitDmParameters(dataCatalogueParser)
                    && InitDeriveClusterEdges()
                    )
                    {
                        // Device identifiers are taken only after every step succeeded, so a
                        // failed load keeps both defaults.
                        cgNumberDetect = dataCatalogueParser.GetCgNumberDetect();
                        deviceName = dataCatalogueParser.GetDeviceName();
                        IsValid = true;
                    }
                    else
                    {
                        IsValid = false;
                    }
                }
            }
            catch (Exception tException)
            {
                // Logs the message and stack, then marks the model invalid; sections filled before
                // the failure remain in the public fields.
                LogHelper.log.Error(tException.Message, tException);
                IsValid = false;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Joins FileName and SvnRevision into a label. For example, a file name of a.bin and
        /// revision 0 give "a.bin SVN revision 0".
        /// </summary>
        public string GetReferenceString()
        {

            return FileName + " SVN revision " + SvnRevision;
        }

        /// <summary>
        /// Returns a read-only wrapper over the live edge list, not a copy. The list is filled only
        /// during construction, so its content does not change afterwards.
        /// </summary>
        public ReadOnlyCollection<Tuple<uint, uint>> GetDmDepEdges()
        {
            return deriveClusterEdges.AsReadOnly();
        }

        /// <summary>
        /// A value containing "CG" yields its first four characters, and any other value its first
        /// eight. Substring throws ArgumentOutOfRangeException if the text is shorter than that.
        /// With the default "UNKNOWN_CG" the result is "UNKN".
        /// </summary>
        public string GetLayoutId()
        {
            if (cgNumberDetect.Contains("CG"))
            {
                return cgNumberDetect.Substring(0, 4);
            }
            return cgNumberDetect.Substring(0, 8);
        }

        public string GetDeviceName()
        {
            return deviceName;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Checks that block types appear in the sequence gpd, lpd, gdd, lfd by comparing the last
        /// index of each type with the first index of the next. Types are compared lower-cased, and
        /// every entry must have an "sType" key or the lookup throws. Example: gpd, gpd, lpd, gdd,
        /// lfd gives GPD last 1 &lt; LPD first 2, LPD last 2 &lt; GDD first 3 and GDD last 3 &lt;
        /// LFD first 4, so it passes.
        /// </summary>
        private bool CheckBlockLayout(Dictionary<string, string>[] tParsedBlocks)
        {
            int tGPDFirstIndex = Array.FindIndex(tParsedBlocks, x => x["sType"].ToLower() == "gpd");
            int tLPDFirstIndex = Array.FindIndex(tParsedBlocks, x => x["sType"].ToLower() == "lpd");
            int tGDDFirstIndex = Array.FindIndex(tParsedBlocks, x => x["sType"].ToLower() == "gdd");
            int tLFDFirstIndex = Array.FindIndex(tParsedBlocks, x => x["sType"].ToLower() == "lfd");

            int tGPDLastIndex = Array.FindLastIndex(tParsedBlocks, x => x["sType"].ToLower() == "gpd");
            int tLPDLastIndex = Array.FindLastIndex(tParsedBlocks, x => x["sType"].ToLower() == "lpd");
            int tGDDLastIndex = Array.FindLastIndex(tParsedBlocks, x => x["sType"].ToLower() == "gdd");

            // A missing type is only logged here and does not by itself return false; its -1 index
            // then takes part in the order check below.
            if (tGPDFirstIndex == -1)
            {
                LogHelper.log.Error("The DM block layout contains no GPD blocks");
            }
            if (tLPDFirstIndex == -1)
            {
                LogHelper.log.Error("The DM block layout contains no LPD blocks");
            }
            if (tGDDFirstIndex == -1)
            {
                LogHelper.log.Error("The DM block layout contains no GDD blocks");
            }
            if (tLFDFirstIndex == -1)
            {
                LogHelper.log.Error("The DM block layout contains no LFD blocks");
            }

            // When a type is absent its first index is -1, so any present predecessor type makes
            // the comparison true. For example, no LPD blocks but one GPD at index 0 gives 0 > -1,
            // and the layout is rejected. An absent predecessor has last index -1, which never
            // fails its test.
            if (tGPDLastIndex > tLPDFirstIndex || tGDDLastIndex > tLFDFirstIndex || tLPDLastIndex > tGDDFirstIndex)
            {
                string tError = string.Empty;
                tError += "Detected wrong block order in the block layout, the expected order is:" + Environment.NewLine;
                tError += "   GPD" + Environment.NewLine;
                tError += "   LPD" + Environment.NewLine;
                tError += "   GDD" + Environment.NewLine;
                tError += "   LFD";
                LogHelper.log.Error(tError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Imports the components from the dataCatalogueParser into the component meta model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitComponents(DataCatalogueParser dataCatalogueParser)
        {
            // Materializes the parsed blocks once, so the layout check and the grouping see the
            // same array.
            var blocks = dataCatalogueParser.GetBlocks().ToArray();
            // Groups by "sName" and keeps the first block of each group, so blocks of different
            // types that share a name produce one component. Groups come out in order of first
            // appearance. The query is deferred and only runs in the loop below, after the layout
            // check has passed.
            var distinctBlocks = from block in blocks
                                 group block by block["sName"] into x
                                 select x.First();

            if (!CheckBlockLayout(blocks))
            {
                return false;
            }

            // Component ids are assigned 0, 1, 2 and so on, in the order each block name first
            // appears.
            uint tComponentUid = 0;

            foreach (var parsedBlock in distinctBlocks)
            {
                // A null result throws instead of returning false; the constructor's catch turns
                // it into an invalid model.
                Component component = ComponentExt.Create(tComponentUid, parsedBlock);
                if (component == null) { throw new Exception("Component " + parsedBlock["sName"] + " is invalid"); }
                // Add throws on a repeated Id rather than overwriting the existing component.
                ComponentMetaModel.ComponentById.Add(component.Id, component);
                tComponentUid++;
            }

            return true;
        }

        /// <summary>
        /// Imports the blocks from the dataCatalogueParser into the component meta model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitBlocks(DataCatalogueParser dataCatalogueParser)
        {
            // Unlike InitComponents, this keeps every parsed block, repeated names included, so
            // block ids run from 0 to n-1 over the full list.
            var blocks = dataCatalogueParser.GetBlocks().ToArray();

            uint tBlockUid = 0;
            foreach (var parsedBlock in blocks)
            {
                // Links the block to the component whose LabelShort equals the block's "sName";
                // First() throws if no component matches.
                Component component = ComponentMetaModel.ComponentById.Values.Where(x => x.LabelShort == parsedBlock["sName"]).First();
                Block block = BlockExt.Create(tBlockUid, parsedBlock, component, SystemMetaModel.SystemNodes);
                if (block == null) { throw new Exception("Block " + parsedBlock["sName"] + " is invalid"); }
                ComponentMetaModel.BlocksById.Add(block.Id, block);
                tBlockUid++;
            }

            // Second pass, run after all blocks exist, so ComponentExt.Update can see every block
            // of each component.
            foreach (var component in ComponentMetaModel.ComponentById.Values)
            {
                // A foreach iteration variable cannot be passed by ref, so it is copied into a
                // local first. Any different object assigned through the ref parameter is not
                // stored back into ComponentById.
                Component tComponent = component;
                if (!ComponentExt.Update(ref tComponent, ComponentMetaModel.BlocksById))
                {
                    throw new Exception("Failed to update component Block " + component.LabelShort);
                }
            }

            // Returns true whenever it finishes; every failure in this step is signaled by an
            // exception.
            return true;
        }

        /// <summary>
        /// Imports the enums and units from the dataCatalogueParser into the enum meta model
        /// and unit mata model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitDmEnums(DataCatalogueParser dataCatalogueParser)
        {
            // Each enum label must be unique. A null from EnumExt.Create or a repeated label stops
            // the load with false.
            foreach (Dictionary<string, string> enumEntry in dataCatalogueParser.GetEnums())
            {
                Enum.Enum enum_ = EnumExt.Create(enumEntry);
                if (enum_ != null)
                {
                    if (!EnumMetaModel.Enums.ContainsKey(enum_.Label))
                    {
                        EnumMetaModel.Enums.Add(enum_.Label, enum_);
                    }
                    else
                    {
                        LogHelper.log.Error("Enum " + enum_.Label + " is already definied");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Units are keyed by "sSymbol". A repeated symbol keeps the first unit without any
            // error, and a null unit is skipped silently.
            var tUnits = dataCatalogueParser.GetUnits();
            foreach (var parsedUnit in tUnits)
            {
                if (!ParameterMetaModel.Units.ContainsKey(parsedUnit["sSymbol"]))
                {
                    Parameter.Unit tUnitStruct = UnitExt.Create(parsedUnit);
                    if (tUnitStruct != null)
                    {
                        ParameterMetaModel.Units.Add(parsedUnit["sSymbol"], tUnitStruct);
                    }
                }
            }

            // Builds one extra enum from the whole unit list, repeated symbols included, and adds
            // it under its own label, which must not collide with a catalogue enum. A null result
            // is tolerated and the method still succeeds.
            Enum.Enum newEnum = EnumExt.Create(tUnits);
            if (newEnum != null)
            {
                if (!EnumMetaModel.Enums.ContainsKey(newEnum.Label))
                {
                    EnumMetaModel.Enums.Add(newEnum.Label, newEnum);
                }
                else
                {
                    LogHelper.log.Error("Unit " + newEnum.Label + " is already definied");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Imports the structs from the dataCatalogueParser into the parameter meta model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitDmStructs(DataCatalogueParser dataCatalogueParser)
        {
            // Same rule as for enums: a null struct or a repeated label returns false. Structs are
            // keyed by Label, which GetActualValue later matches against parameter.ParentType.
            foreach (Dictionary<string, string> tParsedStruct in dataCatalogueParser.GetStructs())
            {
                Parameter.Struct tStruct = StructExt.Create(tParsedStruct);
                if (tStruct != null)
                {
                    if (!ParameterMetaModel.Structs.ContainsKey(tStruct.Label))
                    {
                        ParameterMetaModel.Structs.Add(tStruct.Label, tStruct);
                    }
                    else
                    {
                        LogHelper.log.Error("Struct " + tStruct.Label + " is already definied");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Imports the group clusters from the dataCatalogueParser into the parameter meta model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitDmGroups(DataCatalogueParser dataCatalogueParser)
        {
            // Group clusters follow the same pattern, keyed by Label; a null cluster or a repeated
            // label returns false.
            foreach (Dictionary<string, string> tParsedCluster in dataCatalogueParser.GetGroups())
            {
                Parameter.Cluster tGroupCluster = GroupClusterExt.Create(tParsedCluster);
                if (tGroupCluster != null)
                {
                    if (!ParameterMetaModel.GroupClusters.ContainsKey(tGroupCluster.Label))
                    {
                        ParameterMetaModel.GroupClusters.Add(tGroupCluster.Label, tGroupCluster);
                    }
                    else
                    {
                        LogHelper.log.Error("Group " + tGroupCluster.Label + " is already definied");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Imports the check clusters from the dataCatalogueParser into the parameter meta model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitCheckClusters(DataCatalogueParser dataCatalogueParser)
        {
            // Check clusters are keyed by Label in their own map, so one label may also be used by
            // a group or derive cluster without conflict.
            foreach (Dictionary<string, string> tParsedCluster in dataCatalogueParser.GetCheckClusters())
            {
                Parameter.Cluster tCheckCluster = CheckClusterExt.Create(tParsedCluster);
                if (tCheckCluster != null)
                {
                    if (!ParameterMetaModel.CheckClusters.ContainsKey(tCheckCluster.Label))
                    {
                        ParameterMetaModel.CheckClusters.Add(tCheckCluster.Label, tCheckCluster);
                    }
                    else
                    {
                        LogHelper.log.Error("Check cluster " + tCheckCluster.Label + " is already definied");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Imports the derive clusters from the dataCatalogueParser into the parameter meta model
        /// </summary>
        /// <param name="tDataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitDeriveClusters(DataCatalogueParser tDataCatalogueParser)
        {
            // Derive clusters are keyed by Label; InitDeriveClusterEdges later looks them up by
            // the name stored in each parameter's DeriveCluster.
            foreach (Dictionary<string, string> tParsedCluster in tDataCatalogueParser.GetDeriveClusters())
            {
                Parameter.Cluster tDeriveCluster = DeriveClusterExt.Create(tParsedCluster);
                if (tDeriveCluster != null)
                {
                    if (!ParameterMetaModel.DeriveClusters.ContainsKey(tDeriveCluster.Label))
                    {
                        ParameterMetaModel.DeriveClusters.Add(tDeriveCluster.Label, tDeriveCluster);
                    }
                    else
                    {
                        LogHelper.log.Error("Derive cluster " + tDeriveCluster.Label + " is already definied");
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Imports the DM parameters from the dataCatalogueParser into the parameter meta model
        /// </summary>
        /// <param name="dataCatalogueParser"></param>
        /// <returns>true = init succeeded</returns>
        private bool InitDmParameters(DataCatalogueParser dataCatalogueParser)
        {
            // For MCG threshold calculation the dictionary stores the different node id separately
            //(key = DM node header labelShort; value = GPD and LPD lower range)
            Dictionary<string, Dictionary<string, uint>> tRangeDmGpdLpd = new Dictionary<string, Dictionary<string, uint>>();

            // Loads parameters block by block in block-id order. For each block the catalogue is
            // queried with the block type text and the component's short label, and every block
            // must end up with at least one parameter.
            foreach (Block block in ComponentMetaModel.BlocksById.Values)
            {
                List<Dictionary<string, string>> tParsedParameters = new List<Dictionary<string, string>>();
                // The component lookup by id throws if the block's ComponentId is unknown.
                Component tComponent = ComponentMetaModel.ComponentById[block.ComponentId];
                tParsedParameters = dataCatalogueParser.GetDmParameters(block.Type.ToString(), tComponent.LabelShort);

                // Only the first Origin entry is used as the block's system node; the indexer
                // throws if that node id is not in SystemNodes.
                JALDETO.Metamodel.System.SystemNode tSystemNode = SystemMetaModel.SystemNodes[block.Origin.FirstOrDefault()];

                // The two lower ranges are recorded once per system node label, from the first
                // block of that node. Each NewInstance call receives the whole dictionary,
                // including entries of nodes seen earlier.
                if (!tRangeDmGpdLpd.ContainsKey(tSystemNode.LabelShort))
                {

                    tRangeDmGpdLpd.Add(tSystemNode.LabelShort, new Dictionary<string, uint>());
                    tRangeDmGpdLpd[tSystemNode.LabelShort].Add("gpd", tSystemNode.GdcRangeDmGpd.LowerRange);
                    tRangeDmGpdLpd[tSystemNode.LabelShort].Add("lpd", tSystemNode.GdcRangeDmLpd.LowerRange);
                }

                // An empty result means the block is missing in the catalogue, which fails the
                // whole load.
                if (tParsedParameters.Count != 0)
                {

                    foreach (Dictionary<string, string> tParsedParameter in tParsedParameters)
                    {
                        // NewInstance receives this object itself, so it sees the enums, structs
                        // and clusters loaded by earlier steps, but only the parameters added so
                        // far.
                        Parameter.Parameter tParameter = ParameterExt.NewInstance(tParsedParameter, this, tSystemNode, block, EnumMetaModel.Enums, tRangeDmGpdLpd);
                        if (tParameter != null)
                        {
                            ParameterMetaModel.ParametersById.Add(tParameter.Id, tParameter);
                            // A parameter may carry up to two GDC numbers, and both are mapped to
                            // its id. Any GDC number already mapped fails the load, so each GDC
                            // number maps to exactly one parameter. Numbers beyond the second are
                            // not mapped.
                            if (tParameter.GdcObjectNumber.Count > 0)
                            {
                                if (!ParameterMetaModel.MappingGdcToId.ContainsKey(tParameter.GdcObjectNumber[0]))
                                {
                                    ParameterMetaModel.MappingGdcToId.Add(tParameter.GdcObjectNumber[0], tParameter.Id);
                                }
                                else
                                {
                                    LogHelper.log.Error(ParameterExt.GetParameterDebugLabel(this, tParameter) + ", " + tParameter.GdcObjectNumber.First() + ": GDC number has been assigned twice.");
                                    return false;
                                }
                            }
                            if (tParameter.GdcObjectNumber.Count > 1)
                            {
                                if (!ParameterMetaModel.MappingGdcToId.ContainsKey(tParameter.GdcObjectNumber[1]))
                                {
                                    ParameterMetaModel.MappingGdcToId.Add(tParameter.GdcObjectNumber[1], tParameter.Id);
                                }
                                else
                                {
                                    LogHelper.log.Error(ParameterExt.GetParameterDebugLabel(this, tParameter) + ", " + tParameter.GdcObjectNumber[1] + ": GDC number has been assigned twice.");
                                    return false;
                                }
                            }
                            // The block's id list is the only link from blocks to their
                            // parameters; InitDeriveClusterEdges walks it.
                            block.ParameterIds.Add(tParameter.Id);
                        }
                        else if (tParsedParameter["sStatus"].Equals("DM implemented"))
                        {
                            // Reached only when NewInstance returned null for an entry whose
                            // "sStatus" is exactly "DM implemented"; null entries with any other
                            // status are skipped.
                            LogHelper.log.Error(tParsedParameter["sParamId"] + ", " + block.Type + tComponent.LabelShort + "." + tParsedParameter["sElementName"] + ": Parameter is invalid.");
                            return false;
                        }
                    }
                    // Catches blocks whose entries were all skipped, because NewInstance returned
                    // null for each of them and none had the status "DM implemented".
                    if (block.ParameterIds.Count() == 0)
                    {
                        LogHelper.log.Error(block.Type.ToString().ToUpper() + " block " + tComponent.LabelShort + " contains no parameters");
                        return false;
                    }
                }
                else
                {
                    LogHelper.log.Error(block.Type.ToString().ToUpper() + " block " + tComponent.LabelShort + " is missing in the data catalogue.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For each parameter that names a derive cluster, adds one edge from it to every parameter
        /// id listed in that cluster. For example, parameter 7 naming a cluster that lists ids 3
        /// and 9 adds (7, 3) and (7, 9). The DeriveClusters indexer throws for an unknown cluster
        /// name. It always returns true when it finishes.
        /// </summary>
        private bool InitDeriveClusterEdges()
        {
            foreach (Block block in ComponentMetaModel.BlocksById.Values)
            {
                foreach (uint paramId in block.ParameterIds)
                {
                    Parameter.Parameter param = ParameterMetaModel.ParametersById[paramId];
                    if (!string.IsNullOrEmpty(param.DeriveCluster))
                    {
                        foreach (var affectedParamId in ParameterMetaModel.DeriveClusters[param.DeriveCluster].ParameterIds)
                        {
                            deriveClusterEdges.Add(new Tuple<uint, uint>(param.Id, affectedParamId));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the four sections as binary protobuf to the four paths in component, enum,
        /// parameter, system order. It then writes a diagnostic JSON text next to each one, with
        /// the same base name and a .json extension.
        /// </summary>
        public void ExportMetaModel(List<string> protoFilePaths)
        {
            // Any path count other than four throws before anything is written.
            if (protoFilePaths.Count != 4)
            {
                throw new Exception("Failed to export DM meta model");
            }

            // Only the directory of the first path is created; the other three paths must point to
            // existing directories.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(protoFilePaths[0])));

            // File.Create overwrites an existing file. Each stream is disposed before the next
            // section is written.
            using (var tOutput = File.Create(protoFilePaths[0]))
            {
                ComponentMetaModel.WriteTo(tOutput);
            }

            using (var tOutput = File.Create(protoFilePaths[1]))
            {
                EnumMetaModel.WriteTo(tOutput);
            }

            using (var tOutput = File.Create(protoFilePaths[2]))
            {
                ParameterMetaModel.WriteTo(tOutput);
            }


            using (var tOutput = File.Create(protoFilePaths[3]))
            {
                SystemMetaModel.WriteTo(tOutput);
            }

            string json;

            // ToDiagnosticString formats the message as JSON text for inspection only;
            // ImportMetaModel reads the binary files.
            json = Google.Protobuf.JsonFormatter.ToDiagnosticString(ComponentMetaModel);
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[0]), Path.GetFileNameWithoutExtension(protoFilePaths[0]) + ".json")))
            {
                sw.WriteLine(json);
            }
            json = Google.Protobuf.JsonFormatter.ToDiagnosticString(EnumMetaModel);
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[1]), Path.GetFileNameWithoutExtension(protoFilePaths[1]) + ".json")))
            {
                sw.WriteLine(json);
            }
            json = Google.Protobuf.JsonFormatter.ToDiagnosticString(ParameterMetaModel);
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[2]), Path.GetFileNameWithoutExtension(protoFilePaths[2]) + ".json")))
            {
                sw.WriteLine(json);
            }
            json = Google.Protobuf.JsonFormatter.ToDiagnosticString(SystemMetaModel);
            using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[3]), Path.GetFileNameWithoutExtension(protoFilePaths[3]) + ".json")))
            {
                sw.WriteLine(json);
            }
        }

        /// <summary>
        /// Reads the four sections in the same order ExportMetaModel and GetProtoStreams write
        /// them, replacing the current objects. Each stream is rewound first, so it must be
        /// seekable. GetProtoStreams leaves its streams at their end after writing, so this rewind
        /// is what makes them readable here. A section with no components, enums, parameters or
        /// system nodes counts as a failed import, and sections parsed before that failure stay
        /// replaced.
        /// </summary>
        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 4)
            {
                throw new Exception("Failed to import DM meta model");
            }

            protoStreams[0].Position = 0;
            ComponentMetaModel = JALDETO.Metamodel.Component.MetaModel.Parser.ParseFrom(protoStreams[0]);
            if (ComponentMetaModel.ComponentById.Count == 0)
            {
                throw new Exception("Failed to import DM meta model");
            }

            protoStreams[1].Position = 0;
            EnumMetaModel = JALDETO.Metamodel.Enum.MetaModel.Parser.ParseFrom(protoStreams[1]);
            if (EnumMetaModel.Enums.Count == 0)
            {
                throw new Exception("Failed to import DM meta model");
            }

            protoStreams[2].Position = 0;
            ParameterMetaModel = JALDETO.Metamodel.Parameter.MetaModel.Parser.ParseFrom(protoStreams[2]);
            if (ParameterMetaModel.ParametersById.Count == 0)
            {
                throw new Exception("Failed to import DM meta model");
            }

            protoStreams[3].Position = 0;
            SystemMetaModel = JALDETO.Metamodel.System.MetaModel.Parser.ParseFrom(protoStreams[3]);
            if (SystemMetaModel.SystemNodes.Count == 0)
            {
                throw new Exception("Failed to import DM meta model");
            }
        }

        /// <summary>
        /// Serializes each section into its own new MemoryStream and pairs it with the path at the
        /// same index. The paths are only recorded as names; nothing is written to disk. The
        /// streams are left positioned at their end, and protoFilePaths needs at least four entries
        /// or the indexer throws.
        /// </summary>
        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            MemoryStreamStruct tMemStreams = new MemoryStreamStruct();

            MemoryStream tComponentMs = new MemoryStream();
            ComponentMetaModel.WriteTo(tComponentMs);
            tMemStreams.memoryStreams.Add(tComponentMs);
            tMemStreams.fileNames.Add(protoFilePaths[0]);


            MemoryStream tStreamEnums = new MemoryStream();
            EnumMetaModel.WriteTo(tStreamEnums);
            tMemStreams.memoryStreams.Add(tStreamEnums);
            tMemStreams.fileNames.Add(protoFilePaths[1]);

            MemoryStream tParamModelMs = new MemoryStream();
            ParameterMetaModel.WriteTo(tParamModelMs);
            tMemStreams.memoryStreams.Add(tParamModelMs);
            tMemStreams.fileNames.Add(protoFilePaths[2]);

            MemoryStream tSystemModelMs = new MemoryStream();
            SystemMetaModel.WriteTo(tSystemModelMs);
            tMemStreams.memoryStreams.Add(tSystemModelMs);
            tMemStreams.fileNames.Add(protoFilePaths[3]);

            return tMemStreams;
        }

        /// <summary>
        /// Resolves the parameter from the export's GDC object number via MappingGdcToId and
        /// decodes its raw bytes without translation; an unmapped number throws from the lookup.
        /// </summary>
        public string GetActualValue(DmParameterExport dmParameterExport)
        {
            Parameter.Parameter tParameter = ParameterMetaModel.ParametersById[ParameterMetaModel.MappingGdcToId[dmParameterExport.u16GdcObject]];
            return GetActualValue(tParameter, dmParameterExport.bRawValue, null);
        }

        /// <summary>
        /// Same lookup, but for 8- and 16-bit enums the decoded symbol may be replaced by an entry
        /// from translatedEnumsById.
        /// </summary>
        public string GetActualValue(DmParameterExport dmParameterExport, Google.Protobuf.Collections.MapField<uint, Translation> translatedEnumsById)
        {
            Parameter.Parameter tParameter = ParameterMetaModel.ParametersById[ParameterMetaModel.MappingGdcToId[dmParameterExport.u16GdcObject]];
            return GetActualValue(tParameter, dmParameterExport.bRawValue, translatedEnumsById);
        }

        public string GetActualValue(Parameter.Parameter parameter, byte[] value)
        {
            return GetActualValue(parameter, value, null);
        }

        /// <summary>
        /// Decodes a raw payload into text per data type. A wrong payload length does not throw;
        /// the returned text is then an error message, so the result is not always parseable.
        /// BitConverter reads in the machine's byte order, so on a little-endian host the bytes 34
        /// 12 as Uint16 give "4660". Numbers are formatted with invariant culture.
        /// </summary>
        public string GetActualValue(Parameter.Parameter parameter, byte[] value, Google.Protobuf.Collections.MapField<uint, Translation> translatedEnumsById)
        {
            string tActualValue = string.Empty;
            switch (parameter.DataType)
            {
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS8:
                    if (value.Length == 1)
                    {
                        // The cast reinterprets the byte as signed, so FF gives "-1".
                        tActualValue += ((sbyte)value[0]).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 1 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU8:
                    if (value.Length == 1)
                    {
                        tActualValue += value[0].ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 1 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS16:
                    if (value.Length == 2)
                    {
                        tActualValue += BitConverter.ToInt16(value, 0).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 2 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU16:
                    if (value.Length == 2)
                    {
                        tActualValue += BitConverter.ToUInt16(value, 0).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 2 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS32:
                    if (value.Length == 4)
                    {
                        tActualValue += BitConverter.ToInt32(value, 0).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 4 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU32:
                    if (value.Length == 4)
                    {
                        // Reading as Int32 and casting to uint keeps the same 32 bits in an
                        // unchecked context, so FF FF FF FF gives "4294967295".
                        tActualValue += ((uint)BitConverter.ToInt32(value, 0)).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 4 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeF32:
                    if (value.Length == 4)
                    {
                        tActualValue += BitConverter.ToSingle(value, 0).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 4 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeF64:
                    if (value.Length == 8)
                    {
                        tActualValue += BitConverter.ToDouble(value, 0).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 8 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8:
                    if (value.Length == 1)
                    {
                        byte tEnumValue = value[0];
                        if (parameter.ParameterEnum.EnumEntriesById.ContainsKey(tEnumValue))
                        {
                            string enumString = parameter.ParameterEnum.EnumEntriesById[tEnumValue];
                            // Translation is used only when a map was given, it has an entry for
                            // this parameter id, and that entry covers the enum symbol. Otherwise
                            // the symbol itself is returned, and an id missing from the enum gives
                            // "unknown enum entry".
                            if (translatedEnumsById != null && translatedEnumsById.ContainsKey(parameter.Id) && translatedEnumsById[parameter.Id].Translation_.ContainsKey(enumString))
                            {
                                tActualValue += translatedEnumsById[parameter.Id].Translation_[enumString];
                            }
                            else
                            {
                                tActualValue += enumString;
                            }
                        }
                        else
                        {
                            tActualValue += "unknown enum entry";
                        }
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 1 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16:
                    if (value.Length == 2)
                    {
                        ushort tEnumValue = BitConverter.ToUInt16(value, 0);
                        if (parameter.ParameterEnum.EnumEntriesById.ContainsKey(tEnumValue))
                        {
                            string enumString = parameter.ParameterEnum.EnumEntriesById[tEnumValue];
                            if (translatedEnumsById != null && translatedEnumsById.ContainsKey(parameter.Id) && translatedEnumsById[parameter.Id].Translation_.ContainsKey(enumString))
                            {
                                tActualValue += translatedEnumsById[parameter.Id].Translation_[enumString];
                            }
                            else
                            {
                                tActualValue += enumString;
                            }
                        }
                        else
                        {
                            tActualValue += "unknown enum entry";
                        }
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 2 Byte.";
                    }
                    break;
                // 32-bit enums are never translated, unlike the 8- and 16-bit cases above.
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum32:
                    if (value.Length == 4)
                    {
                        int tEnumValue = BitConverter.ToInt32(value, 0);
                        if (parameter.ParameterEnum.EnumEntriesById.ContainsKey(tEnumValue))
                        {
                            tActualValue += parameter.ParameterEnum.EnumEntriesById[tEnumValue];
                        }
                        else
                        {
                            tActualValue += "unknown enum entry";
                        }
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 4 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeBool:
                    if (value.Length == 1)
                    {
                        // Any non-zero byte is true, and the bool is appended as "True" or
                        // "False".
                        tActualValue += Convert.ToBoolean(value[0]);
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 1 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeChar:
                    if (value.Length == 1)
                    {
                        // The byte is decoded as ASCII and wrapped in double quotes, so 41 gives A
                        // inside quotes.
                        tActualValue += "\"" + Encoding.ASCII.GetString(value) + "\"";
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is 1 Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayChar:
                    // The length must equal ArrayLength exactly; bytes above 7F decode as '?'
                    // under ASCII.
                    if (value.Length == parameter.ArrayLength)
                    {
                        tActualValue += "\"" + Encoding.ASCII.GetString(value) + "\"";
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is " + parameter.ArrayLength + " Byte.";
                    }
                    break;
                // Each byte is written in decimal and separated by ", ", so 01 0A FF gives "1, 10,
                // 255". The counter drops the separator after the last byte.
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayU8:
                    if (value.Length == parameter.ArrayLength)
                    {
                        int tCounter = value.Length;
                        foreach (byte tByteValue in value)
                        {
                            tActualValue += tByteValue;
                            if (--tCounter > 0)
                            {
                                tActualValue += ", ";
                            }
                        }
                    }
                    else
                    {
                        tActualValue += "ERROR: Invalid payload size. Expected size is " + parameter.ArrayLength + " Byte.";
                    }
                    break;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct:
                    // The struct type is found by the parameter's ParentType label, and
                    // StructStringExists must hold before its size and text are used. The payload
                    // length must then equal GetStructSize().
                    if (ParameterMetaModel.Structs.ContainsKey(parameter.ParentType) && ParameterMetaModel.Structs[parameter.ParentType].StructStringExists()) 
                    {
                        Parameter.Struct tStruct = ParameterMetaModel.Structs[parameter.ParentType];
                        int tSize = tStruct.GetStructSize();
                        if (value.Length == tSize)
                        {
                            tActualValue += tStruct.GetStructString(value);
                        }
                        else
                        {
                            tActualValue += "ERROR: Invalid payload size. Expected size is " + tSize + " Byte.";
                        }
                    }
                    else
                    {
                        tActualValue += "unknown struct type";
                    }
                    break;
                default:
                    tActualValue += "unknown parameter type";
                    break;
            }
            return tActualValue;
        }

        /// <summary>
        /// Encodes the export's sActualValue for the parameter found by GDC object number, without
        /// reverse translation.
        /// </summary>
        public byte[] GetRawValue(DmParameterExport dmParameterExport)
        {
            Parameter.Parameter tParameter = ParameterMetaModel.ParametersById[ParameterMetaModel.MappingGdcToId[dmParameterExport.u16GdcObject]];
            return GetRawValue(tParameter, dmParameterExport.sActualValue, null);
        }

        public byte[] GetRawValue(DmParameterExport dmParameterExport, Google.Protobuf.Collections.MapField<uint, Translation> translatedEnumsByIdRev)
        {
            Parameter.Parameter tParameter = ParameterMetaModel.ParametersById[ParameterMetaModel.MappingGdcToId[dmParameterExport.u16GdcObject]];
            return GetRawValue(tParameter, dmParameterExport.sActualValue, translatedEnumsByIdRev);
        }

        /// <summary>
        /// Uses the given text instead of the export's sActualValue; only the GDC object number is
        /// taken from the export.
        /// </summary>
        public byte[] GetRawValue(DmParameterExport dmParameterExport, string value, Google.Protobuf.Collections.MapField<uint, Translation> translatedEnumsByIdRev)
        {
            Parameter.Parameter tParameter = ParameterMetaModel.ParametersById[ParameterMetaModel.MappingGdcToId[dmParameterExport.u16GdcObject]];
            return GetRawValue(tParameter, value, translatedEnumsByIdRev);
        }

        /// <summary>
        /// Encodes text into raw bytes per data type. Unlike GetActualValue, it throws on any
        /// unparsable or wrong-sized input. Multi-byte results come from BitConverter in machine
        /// byte order, matching the decoding in GetActualValue, so numeric text produced there
        /// encodes back to the same bytes here.
        /// </summary>
        public byte[] GetRawValue(Parameter.Parameter parameter, string value, Google.Protobuf.Collections.MapField<uint, Translation> translatedEnumsByIdRev)
        {
            ParameterExt.ParameterInfo tParameterInfo = ParameterExt.GetParameterInfo(parameter);

            // An exact match of the parameter info's cMinValue or cMaxValue text is first replaced
            // by cAbsMinValue or cAbsMaxValue, so symbolic limits are parsed as numbers.
            if (tParameterInfo.cMinValue.Equals(value))
            {
                value = tParameterInfo.cAbsMinValue;
            }
            else if (tParameterInfo.cMaxValue.Equals(value))
            {
                value = tParameterInfo.cAbsMaxValue;
            }

            switch (parameter.DataType)
            {
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS8:
                    // The value is widened to short and only the first of its two bytes is kept,
                    // which on little-endian is the low byte. For example, -1 becomes FF FF and
                    // then FF.
                    return BitConverter.GetBytes((short)(sbyte.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture))).Take(1).ToArray();
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU8:
                    // Every 'u' character is removed before parsing, so "200u" gives 200 and then
                    // the single byte C8.
                    return BitConverter.GetBytes((short)(byte.Parse(value.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture))).Take(1).ToArray();
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS16:
                    return BitConverter.GetBytes(short.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU16:
                    return BitConverter.GetBytes(ushort.Parse(value.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS32:
                    return BitConverter.GetBytes(int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU32:
                    return BitConverter.GetBytes(uint.Parse(value.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeF32:
                    // Every 'f' is removed before parsing with invariant culture, so "1.5f" gives
                    // the four bytes of 1.5.
                    return BitConverter.GetBytes(float.Parse(value.Replace("f", ""), NumberStyles.Float, CultureInfo.InvariantCulture));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeF64:
                    return BitConverter.GetBytes(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeBool:
                    // GetBytes(bool) yields the single byte 01 or 00; bool.Parse accepts "true"
                    // and "false" in any letter case.
                    return BitConverter.GetBytes(bool.Parse(value));
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeChar:
                    // The first and last characters are dropped as quotes without being checked,
                    // so the text needs at least two characters or Substring throws. For example,
                    // quote, A, quote leaves "A".
                    string tCharValue = value.Substring(1, value.Length - 2); 

                    if (tCharValue.Length != 1)
                    {
                        throw new Exception("Char has wrong size. The expected size is 1");
                    }

                    // A char is two UTF-16 bytes; keeping the first gives the low byte on
                    // little-endian, so A becomes 41.
                    return BitConverter.GetBytes(char.Parse(tCharValue)).Take(1).ToArray();
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayChar:
                    string tCharsValue = value.Substring(1, value.Length - 2);

                    if (tCharsValue.Length != parameter.ArrayLength)
                    {
                        throw new Exception("String has wrong size. The expected size is " + parameter.ArrayLength);
                    }
                    // ASCII encoding turns each non-ASCII character into '?', so the byte count
                    // still equals ArrayLength.
                    return Encoding.ASCII.GetBytes(tCharsValue);
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8:
                    string tEnumValue_8 = value;
                    // A reverse translation map can turn displayed text back into the enum symbol;
                    // without a matching entry, the text is used as the symbol directly. The
                    // symbol must then exist in EnumEntriesByString, or an exception is thrown.
                    if (translatedEnumsByIdRev?.ContainsKey(parameter.Id) == true && translatedEnumsByIdRev?[parameter.Id].Translation_.ContainsKey(value) == true)
                    {
                        tEnumValue_8 = translatedEnumsByIdRev[parameter.Id].Translation_[value];
                    }
                    if (parameter.ParameterEnum.EnumEntriesByString.ContainsKey(tEnumValue_8))
                    {
                        // The enum value is cast to byte, widened to short and cut to its first
                        // byte, which gives one byte.
                        return BitConverter.GetBytes((short)((byte)parameter.ParameterEnum.EnumEntriesByString[tEnumValue_8])).Take(1).ToArray();
                    }
                    else
                    {
                        throw new Exception("Enum symbol " + tEnumValue_8 + " is unknown");
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16:
                    string tEnumValue_16 = value;
                    if (translatedEnumsByIdRev?.ContainsKey(parameter.Id) == true && translatedEnumsByIdRev?[parameter.Id].Translation_.ContainsKey(value) == true)
                    {
                        tEnumValue_16 = translatedEnumsByIdRev[parameter.Id].Translation_[value];
                    }
                    if (parameter.ParameterEnum.EnumEntriesByString.ContainsKey(tEnumValue_16))
                    {
                        // Gives two bytes in machine byte order.
                        return BitConverter.GetBytes((ushort)parameter.ParameterEnum.EnumEntriesByString[tEnumValue_16]);
                    }
                    else
                    {
                        throw new Exception("Enum symbol " + tEnumValue_16 + " is unknown");
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayU8:
                    // Expects exactly ArrayLength comma-separated elements, without braces. If
                    // "0x" appears anywhere in the text, every element is parsed as hex; otherwise
                    // all elements are decimal.
                    byte[] tRetVal = new byte[parameter.ArrayLength];
                    string[] tArrayValues = value.Trim().Split(new[] { ',' });
                    if (tArrayValues.Length != parameter.ArrayLength)
                    {
                        throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ": Array default value has wrong number of elements");
                    }
                    for (int tArrayIndex = 0; tArrayIndex < tArrayValues.Length; tArrayIndex++)
                    {
                        string tValue = tArrayValues[tArrayIndex];
                        if (value.Contains("0x"))
                        {
                            // Strips 'u', "0x" and leading zeros; an element made only of zeros
                            // becomes empty and is reset to "0". For example, "0x0A" becomes "A"
                            // and byte 10, while "0x00" becomes "0" and byte 0.
                            tValue = tValue.Replace("u", "").Replace("0x", "").TrimStart(new char[] { '0' });
                            tValue = tValue.Length == 0 ? "0" : tValue;
                            tRetVal[tArrayIndex] = byte.Parse(tValue, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Decimal parsing with NumberStyles.Integer tolerates the spaces left
                            // by the split, so "1, 2, 3" gives 01 02 03.
                            tRetVal[tArrayIndex] = byte.Parse(tValue.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture);
                        }
                    }
                    return tRetVal;
                default:
                    // EnumInt32, Struct and any unlisted type end up here and throw.
                    throw new Exception("Raw values are not supported for param type " + parameter.DataType);
            }
        }

        /// <summary>
        /// Turns a catalogue default value into export text. Integers become invariant decimal,
        /// floats get a dot, chars, strings and enums are checked or passed through, and arrays
        /// change from brace notation to a comma list. The words "-max" and "max" are first
        /// replaced by the parameter info's cAbsMinValue and cAbsMaxValue.
        /// </summary>
        public string ConvertDefaultValueFromRaw2Export(Parameter.Parameter parameter, string value)
        {
            ParameterExt.ParameterInfo tParameterInfo = ParameterExt.GetParameterInfo(parameter);

            if (value.Equals("-max"))
            {
                value = tParameterInfo.cAbsMinValue;
            }
            else if (value.Equals("max"))
            {
                value = tParameterInfo.cAbsMaxValue;
            }

            switch (parameter.DataType)
            {
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS8:
                    // Hex text drops "0x" and leading zeros and is parsed as a bit pattern, so for
                    // a signed type "0x80" gives "-128".
                    if (value.Contains("0x"))
                    {
                        return sbyte.Parse(value.Replace("0x", "").TrimStart(new char[] { '0' }).PadLeft(1, '0'), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return (sbyte.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU8:
                    if (value.Contains("0x"))
                    {
                        // The 'u' suffix is removed in both branches; for example, "0x1Fu" becomes
                        // "1F" and then "31".
                        return byte.Parse(value.Replace("u", "").Replace("0x", "").TrimStart(new char[] { '0' }).PadLeft(1, '0'), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return (byte.Parse(value.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS16:
                    if (value.Contains("0x"))
                    {
                        return short.Parse(value.Replace("0x", "").TrimStart(new char[] { '0' }).TrimStart(new char[] { '0' }).PadLeft(1, '0'), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return short.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU16:
                    if (value.Contains("0x"))
                    {
                        // Same handling for 16 bits, so "0x00FFu" becomes "FF" and then "255".
                        return ushort.Parse(value.Replace("u", "").Replace("0x", "").TrimStart(new char[] { '0' }).PadLeft(1, '0'), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return ushort.Parse(value.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeS32:
                    if (value.Contains("0x"))
                    {
                        return int.Parse(value.Replace("0x", "").TrimStart(new char[] { '0' }).PadLeft(1, '0'), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeU32:
                    if (value.Contains("0x"))
                    {
                        return uint.Parse(value.Replace("u", "").Replace("0x", "").TrimStart(new char[] { '0' }).PadLeft(1, '0'), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return uint.Parse(value.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeF32:
                    // A decimal comma is turned into a dot before parsing, so "1,5f" gives "1.5".
                    // Double gets the same treatment but without removing 'f'.
                    value = value.Replace(",", ".");
                    return float.Parse(value.Replace("f", ""), NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeF64:
                    value = value.Replace(",", ".");
                    return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeBool:
                    // Re-emitted as "True" or "False" whatever the input letter case.
                    return (bool.Parse(value)).ToString();
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeChar:
                    // The value must hold one character from the allowed set (letters, digits,
                    // '-', '_', whitespace, '.') between single quotes. It is returned unchanged,
                    // quotes included.
                    Regex tCharRegEx = new Regex("'([a-zA-Z0-9\\-_\\s\\.]+)'");
                    Match tCharMatch = tCharRegEx.Match(value);
                    if (tCharMatch.Success)
                    {
                        if (tCharMatch.Groups[1].Value.Length == 1)
                        {
                            return value;
                        }
                        else
                        {
                            throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", " + value + ": Char has wrong size.The expected size is 1");
                        }
                    }
                    else
                    {
                        throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", " + value + ": Quotes are missing");
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayChar:
                    // Needs double quotes around exactly ArrayLength allowed characters; the value
                    // is returned unchanged.
                    Regex tCharsRegEx = new Regex("\"([a-zA-Z0-9\\-_\\s\\.]+)\"");
                    Match tCharsMatch = tCharsRegEx.Match(value);
                    if (tCharsMatch.Success)
                    {
                        if (tCharsMatch.Groups[1].Value.Length == parameter.ArrayLength)
                        {
                            return value;
                        }
                        else
                        {
                            throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", " + value + ": String has wrong size.The expected size is " + parameter.ArrayLength);
                        }
                    }
                    else
                    {
                        throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", " + value + ": Quotes are missing");
                    }
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8:
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16:
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum32:
                    // Enum symbols are passed through without any check against the enum.
                    return value;
                case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayU8:
                    string tReturnValue = string.Empty;

                    // The array must be written inside braces; the content between them is split
                    // on commas and each element reparsed. Hex is chosen for all elements when
                    // "0x" occurs anywhere in the value. For example, "{0x01u, 0x1F}" gives "1,
                    // 31" and "{1u, 2u}" gives "1, 2"; a quoted character gives its code, so
                    // "{'a', 'b'}" gives "97, 98".
                    Regex tUintArrayRegEx = new Regex("{([a-zA-Z0-9_,\\s']+)}");
                    Match tUintArrayMatch = tUintArrayRegEx.Match(value);
                    if (tUintArrayMatch.Success)
                    {
                        string[] tByteArray = tUintArrayMatch.Groups[1].Value.Trim().Split(new[] { ',' });
                        for (int i = 0; i < tByteArray.Length; i++)
                        {
                            string tNextByteAsString = tByteArray[i];
                            if (value.Contains("0x"))
                            {
                                tNextByteAsString = tNextByteAsString.Trim().Replace("u", "").Replace("0x", "").TrimStart(new char[] { '0' });
                                // An all-zero element such as "0x00" trims to empty and is reset
                                // to "0".
                                tNextByteAsString = tNextByteAsString.Length == 0 ? "0" : tNextByteAsString;
                                if (byte.TryParse(tNextByteAsString, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte tNextByte))
                                {
                                    tReturnValue += tNextByte.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", failed to parse byte value " + tNextByteAsString);
                                }

                            }
                            else if (tNextByteAsString.Trim().StartsWith("'"))
                            {
                                tReturnValue += ((byte)tNextByteAsString.Trim()[1]).ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                if (byte.TryParse(tNextByteAsString.Replace("u", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out byte tNextByte))
                                {
                                    tReturnValue += tNextByte.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", failed to parse byte value " + tNextByteAsString);
                                }

                            }
                            if (i != (tByteArray.Length - 1))
                            {
                                tReturnValue += ", ";
                            }
                        }
                        return tReturnValue;
                    }
                    else
                    {
                        throw new Exception(ParameterExt.GetParameterDebugLabel(this, parameter) + ", " + value + ": Array has wrong format");
                    }
                default:
                    throw new Exception("Raw values are not supported for param type " + parameter.DataType);
            }
        }

        /// <summary>
        /// Checks one exported parameter against the model in steps. The GDC object number must be
        /// mapped, then block type, block name, parameter name and type text must equal the
        /// model's, and finally the value must fit the data type. Mismatches log a warning and
        /// return false; parse errors and other exceptions are caught, logged as errors and also
        /// return false.
        /// </summary>
        public bool Validate(DmParameterExport tDmParameterExport)
        {
            try
            {
                // Checking the key first keeps the lookups below from throwing for an unknown GDC
                // object number.
                if (!ParameterMetaModel.MappingGdcToId.ContainsKey(tDmParameterExport.u16GdcObject))
                {
                    LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": GDC object number " + tDmParameterExport.u16GdcObject + " is invalid");
                    return false;
                }

                Parameter.Parameter tParameter = ParameterMetaModel.ParametersById[ParameterMetaModel.MappingGdcToId[tDmParameterExport.u16GdcObject]];
                Block tBlockDetails = ComponentMetaModel.BlocksById[tParameter.BlockId];
                Component tComponentDetails = ComponentMetaModel.ComponentById[tBlockDetails.ComponentId];

                // Block type is compared as the enum's ToString text, block name against the
                // component's LabelShort, and parameter name against LabelSourceFull, all
                // case-sensitively.
                if (tBlockDetails.Type.ToString() != tDmParameterExport.sBlockType)
                {
                    LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Block type " + tDmParameterExport.sBlockType + " is invalid");
                    return false;
                }

                if (tComponentDetails.LabelShort.ToString() != tDmParameterExport.sBlockName)
                {
                    LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Block name " + tDmParameterExport.sBlockName + " is invalid");
                    return false;
                }

                if (tParameter.LabelSourceFull != tDmParameterExport.sParamName)
                {
                    LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Parameter name " + tDmParameterExport.sParamName + " is invalid");
                    return false;
                }

                // The exported type text must equal cSharpType from the parameter info.
                if (ParameterExt.GetParameterInfo(tParameter).cSharpType != tDmParameterExport.sParamType)
                {
                    LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Data type " + tDmParameterExport.sParamType + " is invalid");
                    return false;
                }

                // Numeric cases only check that sActualValue parses; the result is discarded, and
                // a FormatException or OverflowException ends in the catch. No 'u' or 'f' suffix
                // is stripped here, so the text must be plain invariant-culture digits; for
                // example, "300" fails for Uint8 by overflow.
                switch (tParameter.DataType)
                {
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeS8:
                        sbyte.Parse(tDmParameterExport.sActualValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeU8:
                        byte.Parse(tDmParameterExport.sActualValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeS16:
                        short.Parse(tDmParameterExport.sActualValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeU16:
                        ushort.Parse(tDmParameterExport.sActualValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeS32:
                        int.Parse(tDmParameterExport.sActualValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeU32:
                        uint.Parse(tDmParameterExport.sActualValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeF32:
                        float.Parse(tDmParameterExport.sActualValue, NumberStyles.Float, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeF64:
                        double.Parse(tDmParameterExport.sActualValue, NumberStyles.Float, CultureInfo.InvariantCulture);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeBool:
                        bool.Parse(tDmParameterExport.sActualValue);
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeChar:
                        // Any zero byte in the raw payload rejects the value before the text is
                        // looked at.
                        if (tDmParameterExport.bRawValue.Contains((byte)0x00))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": String contains null characters");
                            return false;
                        }
                        // After trimming, the text must be exactly three characters with double
                        // quotes at both ends, such as quote, A, quote.
                        string tCharImportValue = tDmParameterExport.sActualValue.Trim();
                        if (tCharImportValue.Length != 3)
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Char has wrong size. The expected size is 1");
                            return false;
                        }
                        else if (!tCharImportValue.StartsWith("\"") || !tCharImportValue.EndsWith("\""))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Char needs to be in quotes");
                            return false;
                        }
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayChar:
                        if (tDmParameterExport.bRawValue.Contains((byte)0x00))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": String contains null characters");
                            return false;
                        }
                        // The trimmed text must be quoted and exactly ArrayLength + 2 characters
                        // long; for example, ArrayLength 4 needs six characters such as quote,
                        // ABCD, quote.
                        string tCharsImportValue = tDmParameterExport.sActualValue.Trim();
                        if (tCharsImportValue.Length < 3) // at least the quote characters plus one character required
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": String is too short");
                            return false;
                        }
                        else if (!tCharsImportValue.StartsWith("\"") || !tCharsImportValue.EndsWith("\""))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": String needs to be in quotes");
                            return false;
                        }
                        else if ((tParameter.ArrayLength + 2) != tCharsImportValue.Length)
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": String has wrong size. The expected size is " + tParameter.ArrayLength);
                            return false;
                        }
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum8:
                        // Enum values are checked on the raw bytes, not on the text: the first
                        // byte, or the first two or four bytes in machine byte order, must be a
                        // known id. A payload that is too short throws and is caught as false.
                        if (!tParameter.ParameterEnum.EnumEntriesById.ContainsKey(tDmParameterExport.bRawValue[0]))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Raw value " + BitConverter.ToString(tDmParameterExport.bRawValue) + " is invalid");
                            return false;
                        }
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum16:
                        if (!tParameter.ParameterEnum.EnumEntriesById.ContainsKey(BitConverter.ToUInt16(tDmParameterExport.bRawValue, 0)))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Raw value " + BitConverter.ToString(tDmParameterExport.bRawValue) + " is invalid");
                            return false;
                        }
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeEnum32:
                        if (!tParameter.ParameterEnum.EnumEntriesById.ContainsKey(BitConverter.ToInt32(tDmParameterExport.bRawValue, 0)))
                        {
                            LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Raw value " + BitConverter.ToString(tDmParameterExport.bRawValue) + " is invalid");
                            return false;
                        }
                        break;
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct:
                    // Struct and array values are accepted without checking their content.
                    case JALDETO.Metamodel.Enum.DataType.DmElemTypeArrayU8:
                        break;
                    default:
                        LogHelper.log.Warn(tDmParameterExport.sBlockType + tDmParameterExport.sBlockName + "." + tDmParameterExport.sParamName + ": Data type " + tDmParameterExport.sParamType + " is invalid");
                        return false;
                }
            }
            catch (Exception tException)
            {
                LogHelper.log.Error(tException.Message, tException);
                return false;
            }
            return true;
        }
        #endregion
    }
}
