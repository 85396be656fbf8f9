/*
 * Builds and holds a system meta model, a protobuf message of system nodes keyed by short label,
 * either by parsing a data catalogue or by reading a serialized model back in. The constructor
 * picks the route from the proto flag: the proto route goes through ImportMetaModel, while the
 * catalogue route goes through DataCatalogueParser and InitSystemNodes and then derives the
 * model-wide safe flag and CG number. Failures during construction are logged, not thrown, so
 * callers must check IsValid before using SystemMetaModel. ExportMetaModel writes the model to
 * disk, and GetProtoStreams serializes it into memory in the shape the first constructor accepts.
 */
using JALDETO.Metamodel.System;
using Google.Protobuf;

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TwoWireTools
{
    public class SystemMetaModelExt
    {
        /// <summary>
        /// Replaced wholesale by ImportMetaModel; on the catalogue route it is filled in place.
        /// </summary>
        public MetaModel SystemMetaModel = new MetaModel();
        private UInt32 svnRevision_;
        private string fileName_;

        /// <summary>
        /// Set only when construction finished without an exception, so it stays false whenever
        /// something was logged.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// The revision is fixed at 0 here, so GetReferenceString reports revision 0 for models
        /// built from a stream struct.
        /// </summary>
        public SystemMetaModelExt(MemoryStreamStruct stream)
            : this(stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, stream.fileNames, 0)
        {

        }

        public SystemMetaModelExt(List<Stream> streams, bool isProtoFile, List<string> filePaths, UInt32 svnRevision)
        {
            // An empty path list makes First throw, which lands in the catch and leaves IsValid
            // false.
            try
            {
                fileName_ = Path.GetFileName(filePaths.First());
                svnRevision_ = svnRevision;

                if (isProtoFile)
                {
                    ImportMetaModel(streams);
                }
                else
                {
                    // Only the first stream and path are parsed on this route, and further entries
                    // are ignored.
                    DataCatalogueParser tDataCatalogueParser = new DataCatalogueParser(streams.First(), filePaths.First());
                    if (!tDataCatalogueParser.IsValid)
                    {
                        throw new Exception("DataCatalogueParser is invalid");
                    }

                    InitSystemNodes(tDataCatalogueParser);

                    // The model counts as safe as soon as one node is, so the loop stops at the
                    // first safe node.
                    foreach (SystemNode tSystemNode in SystemMetaModel.SystemNodes.Values)
                    {
                        if (tSystemNode.IsSafe)
                        {
                            SystemMetaModel.IsSafe = true;
                            break;
                        }
                    }
                    

                    SystemMetaModel.CgNumber = tDataCatalogueParser.GetCgNumberDetect();
                }

                IsValid = true;
            }
            catch (Exception tE)
            {
                LogHelper.log.Error(tE.Message, tE);
            }
        }

        public string GetReferenceString()
        {
            // For example, "plant.xml" with revision 0 gives "plant.xml SVN revision 0".
            return fileName_ + " SVN revision " + svnRevision_.ToString();
        }

        private void InitSystemNodes(DataCatalogueParser tDataCatalogueParser)
        {
            List<Dictionary<string, string>> tDmMcus = tDataCatalogueParser.GetDmMcus();
            // foreach dm node found
            foreach (Dictionary<string, string> parsedMcu in tDmMcus)
            {
                // GetSystemNode logs bad input and returns null; turning that null into an
                // exception here aborts the whole build through the constructor's catch.
                SystemNode tSystemNode = SystemNodeExt.GetSystemNode(parsedMcu);
                if (tSystemNode == null)
                {
                    throw new Exception("System node " + parsedMcu["sLongLabel"] + " is invalid");
                }

                // A second node with the same short label makes Add throw.
                SystemMetaModel.SystemNodes.Add(tSystemNode.LabelShort, tSystemNode);
            }
        }

        public void ExportMetaModel(List<string> protoFilePaths)
        {
            if (protoFilePaths.Count != 1)
                throw new Exception("Failed to export system meta model");

            // GetFullPath comes first so that a bare file name still yields a directory to create.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(protoFilePaths[0])));

            //export system meta_model
            using (var tFileStream = File.Create(protoFilePaths[0]))
            {
                SystemMetaModel.WriteTo(tFileStream);
            }


            // The JSON is written beside the binary with the same base name, so "out/sys.pb" also
            // produces "out/sys.json".
            using (StreamWriter tSw = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[0]), Path.GetFileNameWithoutExtension(protoFilePaths[0]) + ".json")))
            {
                tSw.WriteLine(Google.Protobuf.JsonFormatter.ToDiagnosticString(SystemMetaModel));
            }
        }

        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 1)
                throw new Exception("Failed to import system meta model");


            // WriteTo in GetProtoStreams leaves its stream positioned at the end, so parsing
            // without this rewind would start past the data.
            protoStreams[0].Position = 0;

            SystemMetaModel = JALDETO.Metamodel.System.MetaModel.Parser.ParseFrom(protoStreams[0]);


            // A model without nodes counts as a failed import.
            if (SystemMetaModel.SystemNodes.Count == 0)
                throw new Exception("Failed to import system meta model");


        }

        /// <summary>
        /// Only the first path is used, as the name attached to the stream; the returned stream's
        /// position is at its end.
        /// </summary>
        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            MemoryStreamStruct tMemoryStreamStruct = new MemoryStreamStruct();

            MemoryStream tMemoryStream = new MemoryStream();
            SystemMetaModel.WriteTo(tMemoryStream);
            tMemoryStreamStruct.memoryStreams.Add(tMemoryStream);
            tMemoryStreamStruct.fileNames.Add(protoFilePaths[0]);


            return tMemoryStreamStruct;

        }
    }
}
