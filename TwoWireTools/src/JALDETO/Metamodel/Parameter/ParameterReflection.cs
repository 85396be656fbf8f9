/*
 * Builds the protobuf file descriptor for the parameter schema once, on first use of the class,
 * and serves it through Descriptor. The static constructor turns a Base64 text into serialized
 * descriptor bytes. Google.Protobuf then parses those bytes against the field-option and enum
 * schemas and attaches the C# type, parser and property names of nine messages: TupleString,
 * Cluster, Struct, Unit, Parameter, ParameterScalar, ParameterEnum, ParameterStruct and MetaModel.
 * Protobuf reflection uses the finished descriptor to read and write these messages, among them
 * the MetaModel whose ParametersById and MappingGdcToId tables DmLayer queries.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.Metamodel.Parameter
{
    /// <summary>Holder for reflection information generated from Parameter.proto</summary>
    public static class ParameterReflection {
        #region Descriptor
        /// <summary>File descriptor for Parameter.proto</summary>
        public static pbr::FileDescriptor Descriptor {
          // Returns the field set by the static constructor. The runtime completes that
          // constructor before any static member is read, so callers get the built descriptor. If
          // construction threw, reading this property throws TypeInitializationException instead.
          get { return descriptor; }
        }
        /// <summary>
        /// Written only in the static constructor and never reassigned afterwards, so every reader
        /// shares one descriptor instance.
        /// </summary>
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// The dependency array reads FieldOptionReflection.Descriptor and
        /// EnumReflection.Descriptor, which runs their static constructors first. The imported
        /// schemas therefore exist before this file's references to them are resolved.
        /// </summary>
        static ParameterReflection() {
          // string.Concat joins the pieces into one Base64 text before decoding, so the split into
          // lines has no meaning of its own. Editing any piece can make FromBase64String throw
          // FormatException or yield bytes the descriptor parser rejects, and either error appears
          // as a TypeInitializationException when the class is first used.
          byte[] descriptorData = global::System.Convert.FromBase64String(
              string.Concat(
                "Cg9QYXJhbWV0ZXIucHJvdG8SGktST0hORS5NZXRhbW9kZWwuUGFyYW1ldGVy",
                "GhFGaWVsZE9wdGlvbi5wcm90bxoKRW51bS5wcm90byIrCgtUdXBsZVN0cmlu",
                "ZxINCgVpdGVtMRgBIAEoCRINCgVpdGVtMhgCIAEoCSKgAQoHQ2x1c3RlchIK",
                "CgJpZBgBIAEoDRIhCgVsYWJlbBgCIAEoCUISwj4PXlthLXpBLVowLTlfXSsk",
                "EioKDmxhYmVsU291cmNlRGVmGAMgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQS",
                "JAoIRnVuY3Rpb24YBSABKAlCEsI+D15bYS16QS1aMC05X10rJBIUCgxwYXJh",
                "bWV0ZXJJZHMYBiADKA0ijQEKBlN0cnVjdBIhCgVsYWJlbBgBIAEoCUISwj4P",
                "XlthLXpBLVowLTlfXSskEiIKBmhlYWRlchgCIAEoCUISwj4PXlthLXpBLVow",
                "LTlfXSskEjwKC2RlY2xhcmF0aW9uGAMgAygLMicuS1JPSE5FLk1ldGFtb2Rl",
                "bC5QYXJhbWV0ZXIuVHVwbGVTdHJpbmcihAIKBFVuaXQSJQoJZ3JvdXBOYW1l",
                "GAEgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSIgoGc3ltYm9sGAIgASgJQhLC",
                "Pg9eW2EtekEtWjAtOV9dKyQSIAoEdGV4dBgDIAEoCUISwj4PXlthLXpBLVow",
                "LTlfXSskEiUKCXVuaXRDbGFzcxgEIAEoCUISwj4PXlthLXpBLVowLTlfXSsk",
                "EiQKCHVuaXRDb2RlGAUgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSIgoGYWN0",
                "aXZlGAYgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSDgoGZmFjdG9yGAcgASgB",
                "Eg4KBm9mZnNldBgIIAEoASL8CgoJUGFyYW1ldGVyEkYKD3BhcmFtZXRlclNj",
                "YWxhchgBIAEoCzIrLktST0hORS5NZXRhbW9kZWwuUGFyYW1ldGVyLlBhcmFt",
                "ZXRlclNjYWxhckgAEkIKDXBhcmFtZXRlckVudW0YAiABKAsyKS5LUk9ITkUu",
                "TWV0YW1vZGVsLlBhcmFtZXRlci5QYXJhbWV0ZXJFbnVtSAASRgoPcGFyYW1l",
                "dGVyU3RydWN0GAMgASgLMisuS1JPSE5FLk1ldGFtb2RlbC5QYXJhbWV0ZXIu",
                "UGFyYW1ldGVyU3RydWN0SAASCgoCaWQYBCABKA0SDwoHYmxvY2tJZBgFIAEo",
                "DRIhCgVsYWJlbBgGIAEoCUISwj4PXlthLXpBLVowLTlfXSskEioKDmxhYmVs",
                "U291cmNlRGVmGAcgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSLAoQbGFiZWxT",
                "b3VyY2VTaG9ydBgIIAEoCUISwj4PXlthLXpBLVowLTlfXSskEisKD2xhYmVs",
                "U291cmNlRnVsbBgJIAEoCUISwj4PXlthLXpBLVowLTlfXSskEicKC2Rlc2Ny",
                "aXB0aW9uGAogASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSIAoEdW5pdBgLIAEo",
                "CUISwj4PXlthLXpBLVowLTlfXSskEiIKD2dkY09iamVjdE51bWJlchgMIAMo",
                "DUIJyD6ACNA+//8DEjcKC2FjY2Vzc0xldmVsGA0gASgOMiIuS1JPSE5FLk1l",
                "dGFtb2RlbC5FbnVtLkFjY2Vzc0xldmVsEjEKCGRhdGFUeXBlGA4gASgOMh8u",
                "S1JPSE5FLk1ldGFtb2RlbC5FbnVtLkRhdGFUeXBlEjMKCWNoZWNrVHlwZRgQ",
                "IAEoDjIgLktST0hORS5NZXRhbW9kZWwuRW51bS5DaGVja1R5cGUSNgoMY2hl",
                "Y2tUeXBlU2lsGBEgASgOMiAuS1JPSE5FLk1ldGFtb2RlbC5FbnVtLkNoZWNr",
                "VHlwZRIxCghzaWxDbGFzcxgSIAEoDjIfLktST0hORS5NZXRhbW9kZWwuRW51",
                "bS5TaWxDbGFzcxITCgthcnJheUxlbmd0aBgPIAEoDRIrCg9kZWZhdWx0VmFs",
                "dWVSYXcYEyABKAlCEsI+D15bYS16QS1aMC05X10rJBIuChJkZWZhdWx0VmFs",
                "dWVTaWxSYXcYFCABKAlCEsI+D15bYS16QS1aMC05X10rJBIpCg1kZWZhdWx0",
                "VmFsdWVDGBUgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSLAoQZGVmYXVsdFZh",
                "bHVlU2lsQxgWIAEoCUISwj4PXlthLXpBLVowLTlfXSskEisKD2RlZmF1bHRW",
                "YWx1ZU51bRgXIAEoCUISwj4PXlthLXpBLVowLTlfXSskEi4KEmRlZmF1bHRW",
                "YWx1ZVNpbE51bRgYIAEoCUISwj4PXlthLXpBLVowLTlfXSskEiYKCnBhcmVu",
                "dFR5cGUYGSABKAlCEsI+D15bYS16QS1aMC05X10rJBIrCg9sYWJlbFBhcmVu",
                "dFR5cGUYGiABKAlCEsI+D15bYS16QS1aMC05X10rJBIZChFwYXJlbnRBcnJh",
                "eUxlbmd0aBgbIAEoDRIoCgxjaGVja0NsdXN0ZXIYHCABKAlCEsI+D15bYS16",
                "QS1aMC05X10rJBIrCg9jaGVja0NsdXN0ZXJTaWwYHSABKAlCEsI+D15bYS16",
                "QS1aMC05X10rJBIpCg1kZXJpdmVDbHVzdGVyGB4gASgJQhLCPg9eW2EtekEt",
                "WjAtOV9dKyQSLAoQZGVyaXZlQ2x1c3RlclNpbBgfIAEoCUISwj4PXlthLXpB",
                "LVowLTlfXSskQhEKD3BhcmFtZXRlcl9vbmVvZiLdAgoPUGFyYW1ldGVyU2Nh",
                "bGFyEicKC21pblZhbHVlTnVtGAEgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQS",
                "JQoJbWluVmFsdWVDGAIgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSKgoObWlu",
                "VmFsdWVOdW1TaWwYAyABKAlCEsI+D15bYS16QS1aMC05X10rJBIoCgxtaW5W",
                "YWx1ZUNTaWwYBCABKAlCEsI+D15bYS16QS1aMC05X10rJBInCgttYXhWYWx1",
                "ZU51bRgFIAEoCUISwj4PXlthLXpBLVowLTlfXSskEiUKCW1heFZhbHVlQxgG",
                "IAEoCUISwj4PXlthLXpBLVowLTlfXSskEioKDm1heFZhbHVlTnVtU2lsGAcg",
                "ASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSKAoMbWF4VmFsdWVDU2lsGAggASgJ",
                "QhLCPg9eW2EtekEtWjAtOV9dKyQijwUKDVBhcmFtZXRlckVudW0SEAoIZW51",
                "bVR5cGUYASABKAkSVwoPZW51bUVudHJpZXNCeUlkGAIgAygLMj4uS1JPSE5F",
                "Lk1ldGFtb2RlbC5QYXJhbWV0ZXIuUGFyYW1ldGVyRW51bS5FbnVtRW50cmll",
                "c0J5SWRFbnRyeRJdChJlbnVtRW50cmllc0J5SWRTaWwYAyADKAsyQS5LUk9I",
                "TkUuTWV0YW1vZGVsLlBhcmFtZXRlci5QYXJhbWV0ZXJFbnVtLkVudW1FbnRy",
                "aWVzQnlJZFNpbEVudHJ5El8KE2VudW1FbnRyaWVzQnlTdHJpbmcYBCADKAsy",
                "Qi5LUk9ITkUuTWV0YW1vZGVsLlBhcmFtZXRlci5QYXJhbWV0ZXJFbnVtLkVu",
                "dW1FbnRyaWVzQnlTdHJpbmdFbnRyeRJlChZlbnVtRW50cmllc0J5U3RyaW5n",
                "U2lsGAUgAygLMkUuS1JPSE5FLk1ldGFtb2RlbC5QYXJhbWV0ZXIuUGFyYW1l",
                "dGVyRW51bS5FbnVtRW50cmllc0J5U3RyaW5nU2lsRW50cnkaNgoURW51bUVu",
                "dHJpZXNCeUlkRW50cnkSCwoDa2V5GAEgASgFEg0KBXZhbHVlGAIgASgJOgI4",
                "ARo5ChdFbnVtRW50cmllc0J5SWRTaWxFbnRyeRILCgNrZXkYASABKAUSDQoF",
                "dmFsdWUYAiABKAk6AjgBGjoKGEVudW1FbnRyaWVzQnlTdHJpbmdFbnRyeRIL",
                "CgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAU6AjgBGj0KG0VudW1FbnRyaWVz",
                "QnlTdHJpbmdTaWxFbnRyeRILCgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAU6",
                "AjgBIiAKD1BhcmFtZXRlclN0cnVjdBINCgVkdW1teRgBIAEoCSL3CAoJTWV0",
                "YU1vZGVsElEKDnBhcmFtZXRlcnNCeUlkGAEgAygLMjkuS1JPSE5FLk1ldGFt",
                "b2RlbC5QYXJhbWV0ZXIuTWV0YU1vZGVsLlBhcmFtZXRlcnNCeUlkRW50cnkS",
                "UQoObWFwcGluZ0dkY1RvSWQYAiADKAsyOS5LUk9ITkUuTWV0YW1vZGVsLlBh",
                "cmFtZXRlci5NZXRhTW9kZWwuTWFwcGluZ0dkY1RvSWRFbnRyeRJPCg1jaGVj",
                "a0NsdXN0ZXJzGAMgAygLMjguS1JPSE5FLk1ldGFtb2RlbC5QYXJhbWV0ZXIu",
                "TWV0YU1vZGVsLkNoZWNrQ2x1c3RlcnNFbnRyeRJRCg5kZXJpdmVDbHVzdGVy",
                "cxgEIAMoCzI5LktST0hORS5NZXRhbW9kZWwuUGFyYW1ldGVyLk1ldGFNb2Rl",
                "bC5EZXJpdmVDbHVzdGVyc0VudHJ5Ek8KDWdyb3VwQ2x1c3RlcnMYBSADKAsy",
                "OC5LUk9ITkUuTWV0YW1vZGVsLlBhcmFtZXRlci5NZXRhTW9kZWwuR3JvdXBD",
                "bHVzdGVyc0VudHJ5EkMKB3N0cnVjdHMYBiADKAsyMi5LUk9ITkUuTWV0YW1v",
                "ZGVsLlBhcmFtZXRlci5NZXRhTW9kZWwuU3RydWN0c0VudHJ5Ej8KBXVuaXRz",
                "GAcgAygLMjAuS1JPSE5FLk1ldGFtb2RlbC5QYXJhbWV0ZXIuTWV0YU1vZGVs",
                "LlVuaXRzRW50cnkaXAoTUGFyYW1ldGVyc0J5SWRFbnRyeRILCgNrZXkYASAB",
                "KA0SNAoFdmFsdWUYAiABKAsyJS5LUk9ITkUuTWV0YW1vZGVsLlBhcmFtZXRl",
                "ci5QYXJhbWV0ZXI6AjgBGjUKE01hcHBpbmdHZGNUb0lkRW50cnkSCwoDa2V5",
                "GAEgASgNEg0KBXZhbHVlGAIgASgNOgI4ARpZChJDaGVja0NsdXN0ZXJzRW50",
                "cnkSCwoDa2V5GAEgASgJEjIKBXZhbHVlGAIgASgLMiMuS1JPSE5FLk1ldGFt",
                "b2RlbC5QYXJhbWV0ZXIuQ2x1c3RlcjoCOAEaWgoTRGVyaXZlQ2x1c3RlcnNF",
                "bnRyeRILCgNrZXkYASABKAkSMgoFdmFsdWUYAiABKAsyIy5LUk9ITkUuTWV0",
                "YW1vZGVsLlBhcmFtZXRlci5DbHVzdGVyOgI4ARpZChJHcm91cENsdXN0ZXJz",
                "RW50cnkSCwoDa2V5GAEgASgJEjIKBXZhbHVlGAIgASgLMiMuS1JPSE5FLk1l",
                "dGFtb2RlbC5QYXJhbWV0ZXIuQ2x1c3RlcjoCOAEaUgoMU3RydWN0c0VudHJ5",
                "EgsKA2tleRgBIAEoCRIxCgV2YWx1ZRgCIAEoCzIiLktST0hORS5NZXRhbW9k",
                "ZWwuUGFyYW1ldGVyLlN0cnVjdDoCOAEaTgoKVW5pdHNFbnRyeRILCgNrZXkY",
                "ASABKAkSLwoFdmFsdWUYAiABKAsyIC5LUk9ITkUuTWV0YW1vZGVsLlBhcmFt",
                "ZXRlci5Vbml0OgI4AWIGcHJvdG8z"));
          // FromGeneratedCode parses the bytes and binds each message to its C# type and parser.
          // The type entries must follow the order in which the messages appear in the descriptor,
          // and each names array ties descriptor fields to C# property names, so a renamed
          // property needs its array updated. Parameter's extra array names its oneof,
          // ParameterOneof. ParameterEnum has four null nested slots and MetaModel has seven; each
          // null stands for a nested type without its own C# class, and the slot counts must line
          // up with the nested types in the descriptor.
          descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
              new pbr::FileDescriptor[] { global::JALDETO.Metamodel.FieldOptionReflection.Descriptor, global::JALDETO.Metamodel.Enum.EnumReflection.Descriptor, },
              new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
                /* Message types: TupleString Cluster Struct Unit Parameter ParameterScalar ParameterEnum ParameterStruct MetaModel */
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.TupleString), global::JALDETO.Metamodel.Parameter.TupleString.Parser, new[]{ "Item1", "Item2" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.Cluster), global::JALDETO.Metamodel.Parameter.Cluster.Parser, new[]{ "Id", "Label", "LabelSourceDef", "Function", "ParameterIds" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.Struct), global::JALDETO.Metamodel.Parameter.Struct.Parser, new[]{ "Label", "Header", "Declaration" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.Unit), global::JALDETO.Metamodel.Parameter.Unit.Parser, new[]{ "GroupName", "Symbol", "Text", "UnitClass", "UnitCode", "Active", "Factor", "Offset" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.Parameter), global::JALDETO.Metamodel.Parameter.Parameter.Parser, new[]{ "ParameterScalar", "ParameterEnum", "ParameterStruct", "Id", "BlockId", "Label", "LabelSourceDef", "LabelSourceShort", "LabelSourceFull", "Description", "Unit", "GdcObjectNumber", "AccessLevel", "DataType", "CheckType", "CheckTypeSil", "SilClass", "ArrayLength", "DefaultValueRaw", "DefaultValueSilRaw", "DefaultValueC", "DefaultValueSilC", "DefaultValueNum", "DefaultValueSilNum", "ParentType", "LabelParentType", "ParentArrayLength", "CheckCluster", "CheckClusterSil", "DeriveCluster", "DeriveClusterSil" }, new[]{ "ParameterOneof" }, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.ParameterScalar), global::JALDETO.Metamodel.Parameter.ParameterScalar.Parser, new[]{ "MinValueNum", "MinValueC", "MinValueNumSil", "MinValueCSil", "MaxValueNum", "MaxValueC", "MaxValueNumSil", "MaxValueCSil" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.ParameterEnum), global::JALDETO.Metamodel.Parameter.ParameterEnum.Parser, new[]{ "EnumType", "EnumEntriesById", "EnumEntriesByIdSil", "EnumEntriesByString", "EnumEntriesByStringSil" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, null, }),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.ParameterStruct), global::JALDETO.Metamodel.Parameter.ParameterStruct.Parser, new[]{ "Dummy" }, null, null, null),
                new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.Parameter.MetaModel), global::JALDETO.Metamodel.Parameter.MetaModel.Parser, new[]{ "ParametersById", "MappingGdcToId", "CheckClusters", "DeriveClusters", "GroupClusters", "Structs", "Units" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, null, null, null, null, null, })
              }));
        }
        #endregion
    }
}
