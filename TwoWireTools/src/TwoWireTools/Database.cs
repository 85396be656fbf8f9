/*
 * Reads model data out of a ZIP archive into memory. Each Get...Streams method pairs a workbook
 * base name with a list of binary entry names from CommonHelper and passes both to LoadDatabase.
 * For a path ending in .zip, LoadDatabase returns the first matching workbook; for any other path
 * it still opens the file as a ZIP archive and collects the listed binaries. DatabaseContainsFile
 * runs the same search but only reports whether anything matches. The returned MemoryStreamStruct
 * belongs to the caller, who disposes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace TwoWireTools
{
    public class Database
    {
        public static MemoryStreamStruct GetSystemMetaModelStreams(string pathDatabase)
        {
            // The list is built without a path, so entry names must match at the archive root.
            return LoadDatabase(pathDatabase, "DataCatalogue", CommonHelper.GetSystemMetaModelProtoFilePaths());
        }
        public static MemoryStreamStruct GetDmMetaModelStreams(string pathDatabase)
        {
            return LoadDatabase(pathDatabase, "DataCatalogue",CommonHelper.GetDmMetaModelProtoFilePaths());
        }               
        public static MemoryStreamStruct GetFunctionMetaModelStreams(string pathDatabase)
        {
            return LoadDatabase(pathDatabase,  "DataCatalogue",CommonHelper.GetRemoteFunctionMetaModelProtoFilePaths());
        }
        public static MemoryStreamStruct GetDefaultValueMetaModelStreams(string pathDatabase)
        {
            return LoadDatabase(pathDatabase, "DefaultValues", CommonHelper.GetDefaultValueMetaModelProtoFilePaths());
        }
        public static MemoryStreamStruct GetLoggerMetaModelStreams(string pathDatabase)
        {
            return LoadDatabase(pathDatabase, "LoggerCatalogue", CommonHelper.GetLoggerMetaModelProtoFilePaths());
        }
        public static MemoryStreamStruct GetHmiMetaModelStreams(string pathDatabase)
        {
            return LoadDatabase(pathDatabase, "HmiMenustructure", CommonHelper.GetHmiMetaModelProtoFilePaths());
        }
        public static MemoryStreamStruct GetDdmMetaModelStreams(string sPathDatabase)
        {
            return LoadDatabase(sPathDatabase, "DeviceVariableLayout", CommonHelper.GetDdmMetaModelProtoFilePaths());
        }

        /// <summary>
        /// Extracts the given binaries or the Excel file from ZIP file.
        /// </summary>
        /// <param name="pathDatabase"></param>
        /// <param name="fileNameExcel"></param>
        /// <param name="filePaths"></param>
        /// <returns></returns>
        public static MemoryStreamStruct LoadDatabase(string pathDatabase, string fileNameExcel, List<string> filePaths )
        {
            string sPathExtension = System.IO.Path.GetExtension(pathDatabase);
 

            //if file is excel or Zip with Excel in it
            MemoryStreamStruct tMemoryStreamStruct = new MemoryStreamStruct();
            // The extension test is case-sensitive, so a path ending in .ZIP goes to the binary
            // branch.
            if (sPathExtension == ".zip")
            {
                using (var fs = new FileStream(pathDatabase, FileMode.Open, FileAccess.Read))
                using (var zipArchive = new ZipArchive(fs, ZipArchiveMode.Read))
                {
                    foreach (var entry in zipArchive.Entries)
                    {
                        // Compared against the full entry name with an exact, case-sensitive
                        // match, so a workbook inside a folder of the archive is not found.
                        if (entry.FullName.Equals(fileNameExcel + ".xls") ||
                            entry.FullName.Equals(fileNameExcel + ".xlsm") ||
                            entry.FullName.Equals(fileNameExcel + ".xlsx"))
                        {
                            MemoryStream tMemoryStream = new MemoryStream();
                            // Copied into memory so the data stays readable after the archive and
                            // file are closed. The copy leaves the stream's Position at its end,
                            // so readers must rewind it first.
                            using (Stream tEntryStream = entry.Open()) tEntryStream.CopyTo(tMemoryStream);
                            tMemoryStreamStruct.memoryStreams.Add(tMemoryStream);
                            tMemoryStreamStruct.fileNames.Add(entry.FullName);
                            // Returns on the first workbook found, so the result holds one stream
                            // and isProtoFile stays false.
                            return tMemoryStreamStruct;
                        }
                    }
                }
            }
            //if file is bin or Zip with binaries in it.
            else
            {
                using (var fs = new FileStream(pathDatabase, FileMode.Open, FileAccess.Read))
                using (var zipArchive = new ZipArchive(fs, ZipArchiveMode.Read))
                {
                    // Looping over the requested names on the outside keeps the result in
                    // filePaths order. Names absent from the archive are skipped without error.
                    foreach (var filePath in filePaths)
                    {
                        foreach (var entry in zipArchive.Entries)
                        {
                            if (entry.FullName.Equals(filePath))
                            {
								MemoryStream tMemoryStream = new MemoryStream();
                                using (Stream tEntryStream = entry.Open()) tEntryStream.CopyTo(tMemoryStream);
                                tMemoryStreamStruct.memoryStreams.Add(tMemoryStream);
                                tMemoryStreamStruct.fileNames.Add(entry.FullName);
                                tMemoryStreamStruct.isProtoFile = true;
                                // Stops at the first entry with this name, so duplicate entries
                                // yield only one stream.
                                break;
                            }
                        }
                    }
                }
            }

            // Reached with nothing loaded when neither a workbook nor any listed binary was found.
            // For example, a .zip path whose archive holds only binaries throws here.
            if (tMemoryStreamStruct.memoryStreams.Count.Equals(0))
            {
                throw new Exception("Failed to load " + pathDatabase);
            }
            return tMemoryStreamStruct;
        }

        /// <summary>
        /// Runs the same search as LoadDatabase but returns true at the first match without reading
        /// any entry.
        /// </summary>
        public static bool DatabaseContainsFile(string pathDatabase, string fileNameExcel, List<string> filePaths)
        {
            string sPathExtension = System.IO.Path.GetExtension(pathDatabase);

            //if file is excel or Zip with Excel in it
            if (sPathExtension == ".zip")
            {
                using (var fs = new FileStream(pathDatabase, FileMode.Open, FileAccess.Read))
                using (var zipArchive = new ZipArchive(fs, ZipArchiveMode.Read))
                {
                    foreach (var entry in zipArchive.Entries)
                    {
                        if (entry.FullName.Equals(fileNameExcel + ".xls") ||
                            entry.FullName.Equals(fileNameExcel + ".xlsm") ||
                            entry.FullName.Equals(fileNameExcel + ".xlsx"))
                        {
                            return true;
                        }
                    }
                }
            }
            //if file is bin or Zip with binaries in it.
            else
            {
                using (var fs = new FileStream(pathDatabase, FileMode.Open, FileAccess.Read))
                using (var zipArchive = new ZipArchive(fs, ZipArchiveMode.Read))
                {
                    foreach (var filePath in filePaths)
                    {
                        foreach (var entry in zipArchive.Entries)
                        {
                            if (entry.FullName.Equals(filePath))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
