/*
 * Helpers for the tools: a version string built from the entry assembly and its TwoWire
 * references, conversions between byte arrays and marshalled structs, a field-by-field struct
 * printer, runtime compilation of C# source into an object, and lists of binary file names that
 * Database.LoadDatabase looks up inside a ZIP archive. MemoryStreamStruct is the container
 * LoadDatabase fills. Its memoryStreams and fileNames are parallel lists, where index i of each
 * describes the same archive entry. The helper methods are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using log4net;
using Google.Protobuf;
using System.Runtime.Serialization.Formatters.Binary;
using Google.Protobuf.Reflection;
using System.Security.Cryptography;

namespace TwoWireTools
{
    /// <summary>
    /// Owns the streams it holds. Disposing it through a using block or an IDisposable cast
    /// disposes each stream in memoryStreams; the cast is needed because Dispose is implemented
    /// explicitly. fileNames is left untouched.
    /// </summary>
    public class MemoryStreamStruct : IDisposable
    {
        public List<MemoryStream> memoryStreams = new List<MemoryStream>();
        public List<String> fileNames = new List<string>();
        /// <summary>
        /// LoadDatabase sets this to true when it finds binary entries. It stays false when a
        /// workbook is loaded instead.
        /// </summary>
        public bool isProtoFile = false;

        void IDisposable.Dispose()
        {
            foreach (var element in memoryStreams)
            {
                element.Dispose();
            }
        }
    }

    public class CommonHelper
    {
        /// <summary>
        /// Collects the max revision in the references of the project and 
        /// returns the version of the Project: Major.Minor.Build.Rev(max(Revision of references, Revsion of project))
        /// </summary>
        /// <param name="tAssembly"></param>
        /// <returns></returns>
        public static System.Version GetVersionWithMaxReferenceRevision(Assembly tAssembly)
        {
            AssemblyName[] tReferences = tAssembly.GetReferencedAssemblies();
            int revision = Math.Max(tReferences.Where(x => x.Name.StartsWith("TwoWire")).Max(x => x.Version.Revision),tAssembly.GetName().Version.Revision);
            return new Version(tAssembly.GetName().Version.Major, tAssembly.GetName().Version.Minor, tAssembly.GetName().Version.Build, revision);
        }

        public static string GetStartInfo(Assembly tAssembly)
        {
            string sOutput = string.Empty;
            sOutput += tAssembly.GetName().Name + " " + GetVersionWithMaxReferenceRevision(tAssembly) + Environment.NewLine;
            sOutput += "© " + DateTime.Now.Year + " JALDETO Innovation GmbH (contact@vendor.example)" + Environment.NewLine + Environment.NewLine;
            return sOutput;
        }

        public static string GetStartInfo()
        {
            // Uses the process's entry assembly, so the banner names the launched executable
            // rather than this library.
            return GetStartInfo(Assembly.GetEntryAssembly());
        }

        public static T ByteArrayToStruct<T>(byte[] structData)
        {
            // Pins the array so the garbage collector cannot move it while Marshal reads from its
            // address. structData must hold at least Marshal.SizeOf(T) bytes.
            GCHandle handle = GCHandle.Alloc(structData, GCHandleType.Pinned);
            T result = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            // PtrToStructure has already copied the data into a new value, so the pin can be
            // released before returning.
            handle.Free();
            return result;
        }

        public static byte[] StructToByteArray<T>(T tStruct)
        {
            // The size comes from the runtime type of tStruct, so a boxed value passed as object
            // still gets its real marshalled size.
            byte[] structDataArray = new byte[Marshal.SizeOf(tStruct.GetType())];
            IntPtr structPtr = Marshal.AllocHGlobal(structDataArray.Length);
            // Passing false is correct because the fresh buffer holds no earlier structure whose
            // embedded allocations would need freeing.
            Marshal.StructureToPtr(tStruct, structPtr, false);
            Marshal.Copy(structPtr, structDataArray, 0, structDataArray.Length);
            // Freed only after Marshal.Copy has moved the bytes into the managed array.
            Marshal.FreeHGlobal(structPtr);

            return structDataArray;
        }

        public static string StructToString<T>(T tStruct)
        {
            string sOutput = string.Empty;
            // GetFields() with no binding flags returns public fields only, so private fields are
            // left out.
            FieldInfo[] fields = tStruct.GetType().GetFields();
            int remaining = fields.Length;
            foreach (var field in fields)
            {
                // Primitive, enum and string fields are printed as "Name: value". Any other field
                // is printed by its own ToString without a name, so nested structs can format
                // themselves. A null value prints nothing after the label.
                if (field.FieldType.IsPrimitive || field.FieldType.IsEnum || field.FieldType.Name.Equals("String"))
                {
                    sOutput += field.Name + ": " + field.GetValue(tStruct)?.ToString();
                }
                else
                    sOutput += field.GetValue(tStruct)?.ToString();
                // The countdown puts the separator between fields but not after the last one.
                // Example: fields a = 1 and s = "x" give "a: 1, s: x".
                if (--remaining > 0)
                    sOutput += ", ";

            }
            return sOutput;

        }

        /// <summary>
        /// Compiles code with the CodeDom C# provider and returns a new instance of typeName from
        /// the result. typeName must be the full name including its namespace, and
        /// referencedAssemblies lists the assemblies the source needs, such as System.dll.
        /// </summary>
        public static object CreateCSharpObjectFromString(string code, bool debugMode, string typeName, string[] referencedAssemblies)
        {
            CodeDomProvider cpd = CodeDomProvider.CreateProvider("CSharp");
            CompilerParameters cp = new CompilerParameters();
            cp.GenerateExecutable = false;

            // The output folder, relative to the working directory, holds the compiler's temporary
            // files in both modes, so it must exist before compiling.
            System.IO.Directory.CreateDirectory("output");
            if (debugMode)
            {
                // Debug mode writes the assembly and its debug symbols to disk and keeps the
                // temporary files, so a debugger can step through the generated source. The other
                // mode builds in memory and deletes those files.
                cp.GenerateInMemory = false;
                cp.IncludeDebugInformation = true;
                cp.TempFiles = new TempFileCollection("output", true);
            }
            else
            {
                cp.GenerateInMemory = true;
                cp.TempFiles = new TempFileCollection("output", false);
            }
            foreach (var referencedAssembly in referencedAssemblies)
                cp.ReferencedAssemblies.Add(referencedAssembly);

            CompilerResults cr = cpd.CompileAssemblyFromSource(cp, code);

            // Errors holds warnings as well as errors, so any entry in it leads to this exception.
            // The message carries only the first entry.
            if (cr.Errors.Count > 0)
            {
                throw new Exception("Compilation failed: " + cr.Errors[0].ToString());
            }

            // Assembly.CreateInstance returns null when no type of that name exists; otherwise it
            // calls the public parameterless constructor.
            return cr.CompiledAssembly.CreateInstance(typeName);
        }

        public static int i32GetBinarySize<T>(T tObject)
        {
            // Measures the length of the BinaryFormatter output, which includes the formatter's
            // header and type information, not just the raw data. tObject must be serializable, or
            // Serialize throws.
            var binaryFormatter = new BinaryFormatter();
            var ms = new MemoryStream();
            binaryFormatter.Serialize(ms, tObject);

            return (int)(ms.Length);
        }

        // This should only used to get original enum name of these type of enums
        // public enum MdmSubParameterKind {
        //    [OriginalName("B2_MDM_String")] String = 0,
        //    [OriginalName("B2_MDM_UInt8")] UInt8 = 1,
        // }
        public static string GetOriginalEnumName<T>(T enumInstance)
        {
            // Finds the enum member whose name matches the value's ToString and casts that
            // member's first custom attribute. The member must carry OriginalNameAttribute as its
            // first attribute, or the cast fails.
            return ((OriginalNameAttribute)typeof(T).GetMember(enumInstance.ToString()).First().GetCustomAttributes(false)
                .First()).Name;
        }

        /// <summary>
        /// With no filePath the names are left bare, because Database compares them against entry
        /// names at the root of the archive. Otherwise each name is placed in the directory that
        /// contains filePath; for example, C:\db\model.zip gives C:\db\Component.bin. The list
        /// order is the order in which LoadDatabase returns the streams.
        /// </summary>
        public static List<string> GetDmMetaModelProtoFilePaths(string filePath = null)
        {
            List <string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("Component.bin");
                filePaths.Add("Enum.bin");
                filePaths.Add("Parameter.bin");
                filePaths.Add("System.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "Component.bin"));
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "Enum.bin"));
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "Parameter.bin"));
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "System.bin"));
            }
            return filePaths;
        }
        /// <summary>
        /// Follows the same path rule as GetDmMetaModelProtoFilePaths, for the single remote
        /// function binary.
        /// </summary>
        public static List<string> GetRemoteFunctionMetaModelProtoFilePaths(string filePath = null)
        {
            List<string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("RemoteFunction.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "RemoteFunction.bin"));
            }
            return filePaths;
        }
        /// <summary>
        /// Follows the same path rule, for the system binary alone.
        /// </summary>
        public static List<string> GetSystemMetaModelProtoFilePaths(string filePath = null)
        {
            List<string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("System.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "System.bin"));
            }
            return filePaths;
        }
        public static List<string> GetDdmMetaModelProtoFilePaths(string filePath = null)
        {
            List<string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("DeviceVariable.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "DeviceVariable.bin"));
            }
            return filePaths;
        }
        public static List<string> GetLoggerMetaModelProtoFilePaths(string filePath = null)
        {
            List<string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("LogEvent.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "LogEvent.bin"));
            }
            return filePaths;
        }
        public static List<string> GetHmiMetaModelProtoFilePaths(string filePath = null)
        {
            List<string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("Translation.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "Translation.bin"));
            }
            return filePaths;
        }
        /// <summary>
        /// Follows the same path rule, returning three binaries in this order.
        /// </summary>
        public static List<string> GetDefaultValueMetaModelProtoFilePaths(string filePath = null)
        {
            List<string> filePaths = new List<string>();
            if (String.IsNullOrEmpty(filePath))
            {
                filePaths.Add("Component.bin");
                filePaths.Add("DefaultValue.bin");
                filePaths.Add("Parameter.bin");
            }
            else
            {
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "Component.bin"));
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "DefaultValue.bin"));
                filePaths.Add(Path.Combine(Path.GetDirectoryName(filePath), "Parameter.bin"));
            }
            return filePaths;
        }
    }
}
