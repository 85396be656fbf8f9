/*
 * Builds an HMI translation meta model, either by loading a serialized protobuf model or by
 * parsing a menu structure, and can write that model back out. On the menu-structure path the
 * constructor runs the parser on the first stream, copies its translated enums into the model,
 * builds a reverse value-to-key map for each enum, adds the HMI references by id, and then
 * collects the parsed entries keyed by summary. The protobuf path only replaces
 * TranslationMetaModel, so the parser and the entry dictionary are set only on the menu-structure
 * path, and the members that read them need that path. Export writes a binary file plus a JSON
 * diagnostic copy, while GetProtoStreams serializes the model into memory.
 */
namespace TwoWireTools
{
using System;
using System.Collections.Generic;
using System.Linq;
using JALDETO.Metamodel.Translation;
using Google.Protobuf;
using System.IO;


    public class HmiMetaModelExt
    {
        /// <summary>
        /// Extraction of HMI menu structure.
        /// </summary>
        public HmiMenustructureParser hmiMenuStructureParser;

        /// <summary>
        /// Initialization of HmiMetaModelExt is correct
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Used private as update option needs to be kept in mind
        /// </summary>
        public uint svnRevision_ { get; private set; }

        /// <summary>
        /// File name of the first path without its directory, used by GetReferenceString.
        /// </summary>
        public string fileName_ { get; private set; }

        /// <summary>
        /// HMI entries. Needed for v1.
        /// Key = unique summary, Value = entry
        /// </summary>
        private Dictionary<string, HmiEntry> hmiEntries;

        /// <summary>
        /// The revision is fixed at 0 when building from a MemoryStreamStruct.
        /// </summary>
        public HmiMetaModelExt(MemoryStreamStruct stream)
            : this(stream.memoryStreams.Cast<Stream>().ToList(), stream.isProtoFile, stream.fileNames, 0)
        {
        }

        public MetaModel TranslationMetaModel = new MetaModel();

        public HmiMetaModelExt(List<Stream> streams, bool isProtoFile, List<string> filePaths, uint u32SvnRevision)
        {
            // First() throws if filePaths is empty.
            this.fileName_ = Path.GetFileName(filePaths.First());

            svnRevision_ = u32SvnRevision;

            // A protobuf input is taken to hold one finished model, so no menu parsing or entry
            // collection takes place.
            if (isProtoFile)
            {
                ImportMetaModel(streams);

                this.IsValid = true;
                return;
            }

            //First we assemble the HMI menu structure because other modes depend on it
            this.hmiMenuStructureParser = new HmiMenustructureParser(streams.First(), filePaths.First());

            // A failed parse throws here instead of setting IsValid to false.
            if (!this.hmiMenuStructureParser.IsValid)
            {
                throw new Exception("HmiMenustructureParser is invalid");
            }


            //Parse the HMI menu structure and get all enums
            this.TranslationMetaModel.TranslatedEnumById.Add(this.hmiMenuStructureParser.GetTranslatedEnums());

            // For every enum, values become keys so that a translated text can be looked up back
            // to its key. For example, {"0":"Off","1":"On","2":"Off"} becomes
            // {"Off":"0","On":"1"}, and "2" is logged and skipped.
            foreach (var translatedEnumIdElement in TranslationMetaModel.TranslatedEnumById)
            {
                var reversingElement = new Translation();

                foreach (var translationElement in translatedEnumIdElement.Value.Translation_)
                {
                    if (reversingElement.Translation_.ContainsKey(translationElement.Value))
                    {
                        LogHelper.log.Warn("HMI: The translation \"" + translationElement.Key + "\" <> \"" +
                                         translationElement.Value +
                                         "\" is not distinct, ignoring corresponding entry");
                        continue;
                    }

                    reversingElement.Translation_.Add(translationElement.Value, translationElement.Key);

                }

                // The indexer overwrites any reverse map already stored under this enum id.
                TranslationMetaModel.TranslatedEnumByIdRev[translatedEnumIdElement.Key] = reversingElement;
            }


            //Parse the HMI menu structure and store every ID and correspondig HMI string in a dictionary
            this.TranslationMetaModel.HmiRefsById.Add(this.hmiMenuStructureParser.GetHmiRefs());

            if (!this.InitHmiEntries())
            {
                this.IsValid = false;
                return;
            }

            this.IsValid = true;
        }

        /// <summary>
        /// Stops at the first invalid entry or the first repeated summary and returns false.
        /// Entries added before that point stay in the dictionary.
        /// </summary>
        private bool InitHmiEntries()
        {
            this.hmiEntries = new Dictionary<string, HmiEntry>();

            foreach (var hmiEntryRaw in this.hmiMenuStructureParser.GetHmiEntries())
            {
                var hmiEntry = new HmiEntry(hmiEntryRaw);
                if (hmiEntry.IsValid)
                {
                    if (!this.hmiEntries.ContainsKey(hmiEntry.summary))
                    {
                        this.hmiEntries.Add(hmiEntry.summary, hmiEntry);
                    }
                    else
                    {
                        LogHelper.log.Error("HMI entry " + hmiEntry.summary + " is already definied");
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

        public string GetReferenceString()
        {
            return this.fileName_ + " SVN revision " + this.svnRevision_;
        }

        public Dictionary<string, HmiEntry> GetHmiEntries()
        {
            // Gives a new dictionary, so callers can add or remove keys without touching the
            // stored one, but the HmiEntry objects themselves are shared.
            return new Dictionary<string, HmiEntry>(this.hmiEntries);
        }

        public Dictionary<string, Dictionary<string, HmiTranslation>> GetTranslationDictionary()
        {
            return hmiMenuStructureParser.GetTranslationDictionary();
        }

        public Dictionary<uint, Dictionary<string, HmiTranslation>> GetTranslationDictionaryById()
        {
            return hmiMenuStructureParser.GetTranslationDictionaryById();
        }

        public void ExportMetaModel(List<string> protoFilePaths)
        {
            // Exactly one path is accepted, since the whole model goes into one file.
            if ((protoFilePaths.Count != 1))
            {
                throw new Exception("Failed to export HMI meta model");
            }

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(protoFilePaths[0])));
            using (FileStream output = File.Create(protoFilePaths[0]))
            {
                TranslationMetaModel.WriteTo(output);
            }

            // The JSON copy sits beside the binary file with the same base name, so out/hmi.pb
            // also produces out/hmi.json.
            using (StreamWriter streamWriter = new StreamWriter(Path.Combine(Path.GetDirectoryName(protoFilePaths[0]), Path.GetFileNameWithoutExtension(protoFilePaths[0]) + ".json")))
            {
                streamWriter.WriteLine(JsonFormatter.ToDiagnosticString(TranslationMetaModel));
            }

        }

        public void ImportMetaModel(List<Stream> protoStreams)
        {
            if (protoStreams.Count != 1)
            {
                throw new Exception("Failed to import HMI meta model");
            }
            
            // Rewinds first because a stream from GetProtoStreams is left positioned at its end
            // after WriteTo.
            protoStreams[0].Position = 0;
            TranslationMetaModel = MetaModel.Parser.ParseFrom(protoStreams[0]);

            // A model with no translated enums is treated as a failed import.
            if (TranslationMetaModel.TranslatedEnumById.Count == 0)
            {
                throw new Exception("Failed to import HMI meta model");
            }
            
        }

        public MemoryStreamStruct GetProtoStreams(List<string> protoFilePaths)
        {
            MemoryStreamStruct memoryStreamStruct = new MemoryStreamStruct();

            var memStream = new MemoryStream();
            TranslationMetaModel.WriteTo(memStream);

            memoryStreamStruct.memoryStreams.Add(memStream);
            // Only the first path is recorded, and an empty list throws here.
            memoryStreamStruct.fileNames.Add(protoFilePaths[0]);

            return memoryStreamStruct;
        }

    }
}
