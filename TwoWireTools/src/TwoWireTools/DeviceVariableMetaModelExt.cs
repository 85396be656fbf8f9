/*
 * Builds and holds a protobuf device variable meta model for a system. It fills the model either
 * by parsing a stored proto stream or by parsing a layout file and converting its variables node
 * by node. The constructor requires a valid system model and sets IsValid only after import or
 * conversion finishes. Once filled, the model can be written to a proto file plus a diagnostic
 * JSON copy, or serialized into an in-memory stream bundle.
 */
using Google.Protobuf;
using JALDETO.Metamodel.DeviceVariable;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TwoWireTools
{
    public class DeviceVariableMetaModelExt
    {
        private SystemMetaModelExt systemMetaModel;
        public bool IsValid { get; private set; }
        public uint svnRevision { get; private set; }
        public string fileName { get; private set; }
        public MetaModel DeviceVariableMetaModel = new MetaModel();

        /// <summary>
        /// Adapts a MemoryStreamStruct to the main constructor, passing revision 0.
        /// </summary>
        public DeviceVariableMetaModelExt(MemoryStreamStruct stream, SystemMetaModelExt systemMetaModel) : this(stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, systemMetaModel, stream.fileNames, 0)
        { 
        }

        public DeviceVariableMetaModelExt(List<Stream> streams, bool isProtoFile, SystemMetaModelExt systemMetaModel, List<string> filePaths, uint svnRevision)
        {
            IsValid = false;
            // Only the first path names the model, and an empty path list throws here through
            // First().
            fileName = Path.GetFileName(filePaths.First());
            this.svnRevision = svnRevision;

            if (systemMetaModel == null || !systemMetaModel.IsValid)
                throw new Exception("SystemMetaModel is null or invalid");

            this.systemMetaModel = systemMetaModel;

            // Proto input skips the layout parser entirely. IsValid becomes true only because
            // ImportMetaModel throws on a bad stream rather than returning.
            if (isProtoFile)
            {
                ImportMetaModel(streams);
                IsValid = true;
                return;
            }

            // Only the first stream is parsed as a layout. If the parser reports invalid, IsValid
            // stays false and no exception is raised.
            DeviceVariableLayoutParser deviceVariableLayoutParser = new DeviceVariableLayoutParser(streams.First(), filePaths.First());
            if (deviceVariableLayoutParser.IsValid)
            {
                // Every node appends to the same DeviceVariables list, so variables from all nodes
                // accumulate in one model.
                foreach (var systemNode in systemMetaModel.SystemMetaModel.SystemNodes.Values)
                {
                    InitDdmDeviceVariables(deviceVariableLayoutParser, systemNode);
                }

                IsValid = true;
            }
        }

        public string GetReferenceString()
        {
            // For example, a file "vars.xml" with revision 0 gives "vars.xml SVN revision 0".
            return fileName + " SVN revision " + svnRevision;
        }

        private bool InitDdmDeviceVariables(DeviceVariableLayoutParser deviceVariableLayoutParser, JALDETO.Metamodel.System.SystemNode systemNode)
        {
            var ddmDeviceVariables = deviceVariableLayoutParser.GetDdmDeviceVariables(systemNode.LabelShort);

            foreach (var ddmDeviceVariable in ddmDeviceVariables)
            {
                var deviceVariable = DeviceVariableExt.GetDdmDeviceVariable(ddmDeviceVariable);
                if (deviceVariable == null)
                    throw new Exception("Device variable " + ddmDeviceVariable["sSymbol"] + " is invalid");

                DeviceVariableMetaModel.DeviceVariables.Add(deviceVariable);
            }

            // This check runs over the whole accumulated list after each node. If any variable has
            // a value of 0 or more, every variable must have one. For example, values {3, -1}
            // throw, while {-1, -1} pass because the maximum is -1.
            if (DeviceVariableMetaModel.DeviceVariables.Count > 0 && DeviceVariableMetaModel.DeviceVariables.Max(x => x.SymbolValue) >= 0)
            {
                foreach (var deviceVariable in DeviceVariableMetaModel.DeviceVariables)
                {
                    if (deviceVariable.SymbolValue == -1)
                        throw new Exception("Enum values have not been assigned uniformly for the device variables");
                }
            }

            return true;
        }

        public void ExportMetaModel(List<string> protoFilePaths)
        {
            if (protoFilePaths.Count != 1)
                throw new Exception("Failed to export device variable meta model");

            // Creates the parent directory first so that File.Create does not fail on a new output
            // path.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(protoFilePaths[0])));

            using (var fileStream = File.Create(protoFilePaths[0]))
            {
                DeviceVariableMetaModel.WriteTo(fileStream);
            }

            // The JSON copy sits beside the proto file with the same base name, so out/dv.pb gives
            // out/dv.json.
            string jsonFilePath = Path.Combine(Path.GetDirectoryName(protoFilePaths[0]), Path.GetFileNameWithoutExtension(protoFilePaths[0]) + ".json");
            using (StreamWriter writer = new StreamWriter(jsonFilePath))
            {
                writer.WriteLine(JsonFormatter.ToDiagnosticString(DeviceVariableMetaModel));
            }
        }

        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 1)
                throw new Exception("Failed to import device variable meta model");

            // Rewinds the stream first, because a stream built by GetProtoStreams is left at its
            // end after writing.
            protoStreams[0].Position = 0;
            // Replaces the whole model rather than merging into it. An empty result is rejected
            // below.
            DeviceVariableMetaModel = MetaModel.Parser.ParseFrom(protoStreams[0]);

            if (DeviceVariableMetaModel.DeviceVariables.Count == 0)
                throw new Exception("Failed to import device variable meta model");
        }

        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            MemoryStreamStruct protoStreams = new MemoryStreamStruct();
            // The stream is not rewound after WriteTo, so its position stays at the end until a
            // reader resets it. Only the first path is recorded, and an empty path list throws.
            MemoryStream protoStream = new MemoryStream();
            DeviceVariableMetaModel.WriteTo(protoStream);
            protoStreams.memoryStreams.Add(protoStream);

            protoStreams.fileNames.Add(protoFilePaths[0]);

            return protoStreams;
        }
    }
}
