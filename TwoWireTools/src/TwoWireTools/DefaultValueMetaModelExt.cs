/*
 * Builds a default value metamodel, alongside component and parameter metamodels, by one of two
 * routes. The first parses three protobuf streams. The second parses a default value file against
 * an already valid DmMetaModelExt, whose component and parameter models it reuses. On the file
 * route, each default value column becomes one named DefaultValues set. GetProtoStreams writes the
 * three models out in the same order that ImportMetaModel reads them (component, default value,
 * parameter), so its output can be fed back through the protobuf route.
 */
using Google.Protobuf;
using JALDETO.Metamodel.Component;
using JALDETO.Metamodel.DefaultValue;
using JALDETO.Metamodel.Parameter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TwoWireTools
{
    public class DefaultValueMetaModelExt
    {
        /// <summary>
        /// Set to true only at the end of a successful path. Any exception, or a parser that
        /// reports itself invalid, leaves it false.
        /// </summary>
        public bool IsValid { get; private set; }

        public uint SvnRevision { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Forwards to the main constructor with a revision of 0, so objects built this way always
        /// report SvnRevision 0.
        /// </summary>
        public DefaultValueMetaModelExt(MemoryStreamStruct stream, DmMetaModelExt dmMetaModel)
            : this(stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, dmMetaModel, stream.fileNames, 0)
        { }

        /// <summary>
        /// These three models start out empty, so if construction fails before they are replaced,
        /// GetProtoStreams still has empty models to serialize.
        /// </summary>
        public JALDETO.Metamodel.Component.MetaModel ComponentMetaModel = new JALDETO.Metamodel.Component.MetaModel();
        public JALDETO.Metamodel.DefaultValue.MetaModel DefaultValueMetaModel = new JALDETO.Metamodel.DefaultValue.MetaModel();
        public JALDETO.Metamodel.Parameter.MetaModel ParameterMetaModel = new JALDETO.Metamodel.Parameter.MetaModel();

        public DefaultValueMetaModelExt(List<Stream> streams, bool isProtoFile, DmMetaModelExt dmMetaModel, List<string> filePaths, uint svnRevision)
        {
            try
            {
                IsValid = false;
                // The name comes from the first path only. An empty path list throws here, inside
                // the try, and the exception is logged.
                FileName = Path.GetFileName(filePaths.First());
                SvnRevision = svnRevision;

                if (dmMetaModel == null || !dmMetaModel.IsValid)
                {
                    throw new Exception("DmMetaModel is null or invalid");
                }

                // On the protobuf route, ImportMetaModel later overwrites these references with
                // the parsed models.
                ComponentMetaModel = dmMetaModel.ComponentMetaModel;
                ParameterMetaModel = dmMetaModel.ParameterMetaModel;

                if (isProtoFile)
                {
                    ImportMetaModel(streams);
                    IsValid = true;
                }
                else
                {
                    DefaultValueParser defaultValueParser = new DefaultValueParser(streams.First(), filePaths.First());
                    if (defaultValueParser.IsValid)
                    {
                        List<Dictionary<string, string>> defaultValueList = defaultValueParser.GetDefaultValues();
                        // An empty parsed list makes FirstOrDefault return null, and the Keys
                        // access then throws into the catch below. For example, the keys
                        // sDefaultValue and sDefaultValueLin2 yield only sDefaultValueLin2.
                        IEnumerable<string> dvFieldNames = defaultValueList.FirstOrDefault().Keys.Where(x => !x.Equals("sDefaultValue") && x.Contains("sDefaultValue")); // signed DefaultValue has subs (e.g. Lin2, Lin 5, etc)

                        // The indexer throws if the group cluster is absent. A HashSet keeps the
                        // membership test cheap in the per-parameter filter below.
                        HashSet<uint> copyProtectedGpdParameters = new HashSet<uint>(dmMetaModel.ParameterMetaModel.GroupClusters["CopyProtected_GPD"].ParameterIds);
                        foreach (string dvFieldName in dvFieldNames)
                        {
                            DefaultValues defaultValues = new DefaultValues();
                            // Add throws if the file lists the same parameter id twice for this
                            // column, which aborts the whole import.
                            Dictionary<uint, DefaultValue> defaultValueSubsById = new Dictionary<uint, DefaultValue>();
                            foreach (Dictionary<string, string> entry in defaultValueList)
                            {
                                // uint.Parse throws on a non-numeric or negative id, and that ends
                                // construction through the catch.
                                uint parameterId = uint.Parse(entry["sParameterId"]);

                                Parameter parameter = null;
                                if (ParameterMetaModel.ParametersById.ContainsKey(parameterId))
                                {
                                    parameter = ParameterMetaModel.ParametersById[parameterId];
                                }
                                else
                                {
                                    // A single unknown id rejects the entire file rather than
                                    // skipping the row.
                                    throw new Exception($"Parameter ID not found");
                                }

                                if (parameter.DataType != JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct)//They have no DefaultValue
                                {
                                    DmParameterExport parameterExport = ParameterExt.GetExport(dmMetaModel, parameter);
                                    DefaultValue defaultValueSub = new DefaultValue();
                                    // The raw text in this column's cell is converted to its
                                    // export form, using the parameter's definition.
                                    parameterExport.sActualValue = dmMetaModel.ConvertDefaultValueFromRaw2Export(parameter, entry[dvFieldName]);
                                    defaultValueSub.Id = parameterExport.u32ParamId;
                                    defaultValueSub.ActualValue = parameterExport.sActualValue;

                                    defaultValueSubsById.Add(defaultValueSub.Id, defaultValueSub);
                                }
                            }

                            // The second pass builds the output in ParametersById order, not file
                            // order. File values win; otherwise Gpd-block parameters fall back to
                            // their metamodel DefaultValueRaw; parameters in other block types
                            // that are missing from the file are left out. BlocksById throws if a
                            // parameter's block id is unknown.
                            foreach (KeyValuePair<uint, Parameter> parameterPair in ParameterMetaModel.ParametersById.Where(x => !copyProtectedGpdParameters.Contains(x.Key))) // copy protected values don't appear in default value files
                            {
                                Parameter parameter = parameterPair.Value;
                                // The block is looked up before the struct check, so even struct
                                // parameters need a known block id.
                                Block parameterBlock = ComponentMetaModel.BlocksById[parameter.BlockId];

                                if (parameter.DataType != JALDETO.Metamodel.Enum.DataType.DmElemTypeStruct)//They have no DefaultValue
                                {
                                    if (defaultValueSubsById.ContainsKey(parameter.Id))
                                    {
                                        defaultValues.DefaultValues_.Add(defaultValueSubsById[parameter.Id]);
                                    }
                                    else
                                    {
                                        if (parameterBlock.Type == JALDETO.Metamodel.Enum.BlockType.Gpd)
                                        {
                                            DmParameterExport parameterExport = ParameterExt.GetExport(dmMetaModel, parameter);
                                            DefaultValue defaultValueSub = new DefaultValue();
                                            parameterExport.sActualValue = dmMetaModel.ConvertDefaultValueFromRaw2Export(parameter, parameter.DefaultValueRaw);
                                            defaultValueSub.Id = parameterExport.u32ParamId;
                                            defaultValueSub.ActualValue = parameterExport.sActualValue;
                                            defaultValues.DefaultValues_.Add(defaultValueSub);
                                        }
                                    }
                                }
                            }

                            // The set is named by stripping the prefix, so sDefaultValueLin2
                            // becomes Lin2.
                            DefaultValueMetaModel.DefaultValuesByName.Add(dvFieldName.Replace("sDefaultValue", ""), defaultValues);
                        }

                        // Reached only when the parser was valid. An invalid parser leaves IsValid
                        // false without logging anything.
                        IsValid = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure is swallowed here, so the constructor never throws. Callers must
                // check IsValid before using the models.
                LogHelper.log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Expects exactly three streams, in the order component, default value, parameter. Each
        /// stream is rewound before parsing, and an empty result in any model is treated as a
        /// failure.
        /// </summary>
        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 3)
            {
                throw new Exception("Failed to import default value meta model");
            }

            // Create component metamodel
            protoStreams[0].Position = 0;
            // ParseFrom consumes the stream from the rewound position to its end.
            ComponentMetaModel = JALDETO.Metamodel.Component.MetaModel.Parser.ParseFrom(protoStreams[0]);

            if (ComponentMetaModel.ComponentById.Count == 0)
            {
                throw new Exception("Failed to import default value meta model");
            }

            // Create default value metamodel
            protoStreams[1].Position = 0;
            DefaultValueMetaModel = JALDETO.Metamodel.DefaultValue.MetaModel.Parser.ParseFrom(protoStreams[1]);
            // Unlike the file route, this path does not check the default value sets against the
            // parameter model.
            if (DefaultValueMetaModel.DefaultValuesByName.Count == 0)
            {
                throw new Exception("Failed to import default value meta model");
            }

            // Create parameter metamodel
            protoStreams[2].Position = 0;
            ParameterMetaModel = JALDETO.Metamodel.Parameter.MetaModel.Parser.ParseFrom(protoStreams[2]);
            if (ParameterMetaModel.ParametersById.Count == 0)
            {
                throw new Exception("Failed to import default value meta model");
            }
        }

        /// <summary>
        /// protoFilePaths needs at least three entries, matched by index to the three streams.
        /// Fewer entries throw ArgumentOutOfRangeException.
        /// </summary>
        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            MemoryStreamStruct memoryStreamStruct = new MemoryStreamStruct();

            // Export component model
            MemoryStream componentMemoryStream = new MemoryStream();
            // WriteTo leaves each stream positioned at its end. ImportMetaModel rewinds before
            // reading, but other consumers must reset Position themselves.
            ComponentMetaModel.WriteTo(componentMemoryStream);
            memoryStreamStruct.memoryStreams.Add(componentMemoryStream);
            memoryStreamStruct.fileNames.Add(protoFilePaths[0]);

            // Export default value model
            MemoryStream defaultValueMemoryStream = new MemoryStream();
            DefaultValueMetaModel.WriteTo(defaultValueMemoryStream);
            memoryStreamStruct.memoryStreams.Add(defaultValueMemoryStream);
            memoryStreamStruct.fileNames.Add(protoFilePaths[1]);

            // Export parameter model
            MemoryStream parameterMemoryStream = new MemoryStream();
            ParameterMetaModel.WriteTo(parameterMemoryStream);
            memoryStreamStruct.memoryStreams.Add(parameterMemoryStream);
            memoryStreamStruct.fileNames.Add(protoFilePaths[2]);

            // The returned struct has isProtoFile at its default, so callers passing it back to
            // the MemoryStreamStruct constructor must set that flag to take the protobuf route.
            return memoryStreamStruct;
        }
    }
}
