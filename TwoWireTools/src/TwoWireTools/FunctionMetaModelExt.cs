/*
 * Builds, loads and saves the remote-function meta model, a protobuf MetaModel whose
 * RemoteFunctionsByName map is keyed by node-prefixed function names. The constructor needs a
 * valid SystemMetaModelExt first. It then either parses one previously exported proto stream or
 * reads a data catalogue, converting each row with FunctionExt.GetRemoteFunction and registering
 * it under its node key and, for the DM master node, under a "Master" alias as well. Any exception
 * during construction is logged and leaves IsValid false, so callers must check IsValid before
 * using FunctionMetaModel. Export writes the binary proto plus a diagnostic JSON copy, and
 * GetProtoStreams serializes the model into memory instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using JALDETO.Metamodel.RemoteFunction;
using Google.Protobuf;

namespace TwoWireTools
{
    public class FunctionMetaModelExt
    {
        private SystemMetaModelExt systemMetaModel;

        /// <summary>
        /// Set to true only as the last step of either constructor branch.
        /// </summary>
        public bool IsValid { get; private set; }
        public uint svnRevision_ { get; private set; }
        public string fileName_ { get; private set; }

        /// <summary>
        /// Used when reloading from memory: the streams are passed as the base Stream type and the
        /// revision is fixed at 0.
        /// </summary>
        public FunctionMetaModelExt(MemoryStreamStruct stream, SystemMetaModelExt systemMetaModel)
            :this(stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, systemMetaModel, stream.fileNames, 0)
        {
        }

        /// <summary>
        /// The initializer runs before the constructor body; ImportMetaModel replaces this
        /// instance, while the catalogue path fills it in place.
        /// </summary>
        public JALDETO.Metamodel.RemoteFunction.MetaModel FunctionMetaModel = new JALDETO.Metamodel.RemoteFunction.MetaModel();

        public FunctionMetaModelExt(List<Stream> streams, bool isProtoFile, SystemMetaModelExt systemMetaModel, List<string> filePaths, uint svnRevision)
        {
            try
            {
                this.IsValid = false;
                // An empty filePaths list throws here, which is caught below and leaves the object
                // invalid.
                this.fileName_ = Path.GetFileName(filePaths.First());
                this.svnRevision_ = svnRevision;

                if (systemMetaModel == null || !systemMetaModel.IsValid)
                {
                    throw new Exception("SystemMetaModel is null or invalid");
                }
                this.systemMetaModel = systemMetaModel;

                if (isProtoFile)
                {
                    this.ImportMetaModel(streams);
                    this.IsValid = true;
                }
                else
                {
                    // Only the first stream and the first path are read for a catalogue.
                    DataCatalogueParser parser = new DataCatalogueParser(streams.First(), filePaths.First());
                    if (!parser.IsValid)
                        throw new Exception("DataCatalogueParser is invalid");

                    // Picks the first system node flagged IsDmMaster; the text of its key is
                    // compared with each function's SystemNode to decide on the extra alias.
                    var masterNode = systemMetaModel.SystemMetaModel.SystemNodes.Where(x => x.Value.IsDmMaster == true).FirstOrDefault();
                    string masterName = masterNode.Key.ToString();

                    foreach (Dictionary<string, string> parsedFunction in parser.GetFunctions())
                    {
                        // A null result was already logged inside GetRemoteFunction and is simply
                        // skipped.
                        RemoteFunction remoteFunction = FunctionExt.GetRemoteFunction(parsedFunction);

                        if (remoteFunction != null)
                        {
                            // Key scheme: with SystemNode "Sens" and FunctionName "GetTemp" the
                            // key is "Sens_GetTemp", or "Sens_SIL_GetTemp" when the label contains
                            // "SIL" (case-sensitive). A clash throws, and that aborts the whole
                            // constructor rather than the single row.
                            if (!remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey(remoteFunction.SystemNode + "_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add(remoteFunction.SystemNode + "_" + remoteFunction.FunctionName, remoteFunction); }
                            else if (remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey(remoteFunction.SystemNode + "_SIL_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add(remoteFunction.SystemNode + "_SIL_" + remoteFunction.FunctionName, remoteFunction); }
                            else { throw new Exception("Function " + remoteFunction.FunctionName + ": " + remoteFunction.SystemNode + "_" + remoteFunction.FunctionName + " is already in use"); }

                            // Store master-remote functions twice with aliases to be independent of the system ID determined in the GDC catalogue
                            if (remoteFunction.SystemNode == masterName)
                            {
                                // The same RemoteFunction object is stored again as
                                // "Master_GetTemp" or "Master_SIL_GetTemp", so one function can be
                                // found under two keys.
                                if (!remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey("Master_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add("Master_" + remoteFunction.FunctionName, remoteFunction); }
                                else if (remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey("Master_SIL_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add("Master_SIL_" + remoteFunction.FunctionName, remoteFunction); }
                                else { throw new Exception("Function " + remoteFunction.FunctionName + ": Master_" + remoteFunction.FunctionName + " is already in use"); }
                            }
                        }
                    }

                    // Special functions go into the same map with the same rules, so a name clash
                    // with an ordinary function also aborts construction.
                    foreach (Dictionary<string, string> parsedFunction in parser.GetSpecialFunctions())
                    {
                        RemoteFunction remoteFunction = FunctionExt.GetRemoteFunction(parsedFunction);

                        if (remoteFunction != null)
                        {
                            if (!remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey(remoteFunction.SystemNode + "_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add(remoteFunction.SystemNode + "_" + remoteFunction.FunctionName, remoteFunction); }
                            else if (remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey(remoteFunction.SystemNode + "_SIL_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add(remoteFunction.SystemNode + "_SIL_" + remoteFunction.FunctionName, remoteFunction); }
                            else { throw new Exception("Function " + remoteFunction.FunctionName + ": " + remoteFunction.SystemNode + "_" + remoteFunction.FunctionName + " is already in use"); }

                            // Store master-remote functions twice with aliases to be independent of the system ID determined in the GDC catalogue
                            if (remoteFunction.SystemNode == masterName)
                            {
                                if (!remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey("Master_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add("Master_" + remoteFunction.FunctionName, remoteFunction); }
                                else if (remoteFunction.Label.Contains("SIL") && !this.FunctionMetaModel.RemoteFunctionsByName.ContainsKey("Master_SIL_" + remoteFunction.FunctionName)) { this.FunctionMetaModel.RemoteFunctionsByName.Add("Master_SIL_" + remoteFunction.FunctionName, remoteFunction); }
                                else { throw new Exception("Function " + remoteFunction.FunctionName + ": Master_" + remoteFunction.FunctionName + " is already in use"); }
                            }
                        }
                    }
                    this.IsValid = true;
                }
            }
            catch (Exception ex) {
                // After a failure the map may already hold some entries even though IsValid stays
                // false.
                LogHelper.log.Error(ex.Message, ex);
            }

        }


        //public methods
        public string GetReferenceString()
        {
            // With file name "funcs.csv" and revision 0 the result is "funcs.csv SVN revision 0".
            return this.fileName_ + " SVN revision " + this.svnRevision_;
        }

        public void ExportMetaModel(List<string> protoFilePaths)
        {
            // Exactly one target path is accepted.
            if (protoFilePaths.Count != 1) throw new Exception("Failed to export remote function meta model");

            // Creates the output folder if needed; nothing happens when it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(protoFilePaths[0])));

            using (var file = File.Create(protoFilePaths[0])) { this.FunctionMetaModel.WriteTo(file); }
            // The JSON copy goes next to the proto file under the same base name, e.g. "out/rf.pb"
            // gives "out/rf.json".
            using (StreamWriter jsonWrite = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[0]), Path.GetFileNameWithoutExtension(protoFilePaths[0]) + ".json"))) { jsonWrite.WriteLine(JsonFormatter.ToDiagnosticString(this.FunctionMetaModel)); }
        }

        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 1) throw new Exception("Failed to import remote function meta model");

            // Rewinds first, because a stream that was just written, such as one from
            // GetProtoStreams, is positioned at its end.
            protoStreams[0].Position = 0;
            this.FunctionMetaModel = JALDETO.Metamodel.RemoteFunction.MetaModel.Parser.ParseFrom(protoStreams[0]);

            // A model with no functions counts as a failed import.
            if (this.FunctionMetaModel.RemoteFunctionsByName.Count == 0)
                throw new Exception("Failed to import remote function meta model");
        }

        /// <summary>
        /// Only the first path is used, so the list must not be empty.
        /// </summary>
        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            MemoryStreamStruct memoryStreamStructObject = new MemoryStreamStruct();

            MemoryStream memoryStream = new MemoryStream();
            // The stream is left positioned at its end; ImportMetaModel rewinds it before parsing.
            this.FunctionMetaModel.WriteTo(memoryStream);

            memoryStreamStructObject.memoryStreams.Add(memoryStream);
            memoryStreamStructObject.fileNames.Add(protoFilePaths[0]);

            return memoryStreamStructObject;
        }
    }
}
