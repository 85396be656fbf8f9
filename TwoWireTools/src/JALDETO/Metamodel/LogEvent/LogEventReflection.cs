/*
 * Builds the protobuf file descriptor for the event-log schema once per process and exposes it
 * through a read-only property. The static constructor decodes a Base64 text into serialized
 * descriptor bytes and links them to the field-option and enum schemas they import. It then maps
 * each message to its CLR type, its parser and its property names. Google.Protobuf's reflection
 * layer uses the finished descriptor to read and write Event, Group, NamurGroup and MetaModel
 * messages in binary form.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.LogEvent {

  /// <summary>Holder for reflection information generated from LogEvent.proto</summary>
  public static class LogEventReflection {
    /// <summary>
    /// Assigned only in the static constructor. The runtime runs that constructor before the first
    /// use of Descriptor, so callers never see it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Reading the two dependency Descriptor properties below runs their own static constructors
    /// first, so the imported schemas are built before this one needs them.
    /// </summary>
    static LogEventReflection() {
      // The concatenated text is the serialized file descriptor. Changing any piece can make
      // FromBase64String throw FormatException, or make the descriptor parse fail, which surfaces
      // as a TypeInitializationException on first use.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5Mb2dFdmVudC5wcm90bxIZS1JPSE5FLk1ldGFtb2RlbC5Mb2dFdmVudBoR",
            "RmllbGRPcHRpb24ucHJvdG8aCkVudW0ucHJvdG8i+QUKBUV2ZW50EgoKAmlk",
            "GAEgASgNEiEKBWxhYmVsGAIgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSJwoL",
            "ZGVzY3JpcHRpb24YAyABKAlCEsI+D15bYS16QS1aMC05X10rJBIqCg5kaXNw",
            "bGF5TWVzc2FnZRgEIAEoCUISwj4PXlthLXpBLVowLTlfXSskEjAKFHN5bWJv",
            "bEdsb2JhbEludGVybmFsGAUgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSLgoS",
            "c3ltYm9sR2xvYmFsU2luZ2xlGAYgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQS",
            "JwoLc3ltYm9sTG9jYWwYByABKAlCEsI+D15bYS16QS1aMC05X10rJBInCgtw",
            "cm9kdWNlck1jdRgIIAEoCUISwj4PXlthLXpBLVowLTlfXSskEi0KEXByb2R1",
            "Y2VyQ29tcG9uZW50GAkgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSLgoSc2lu",
            "Z2xlRXZlbnRNYXBwaW5nGAogASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSMQoV",
            "bmFtdXJHcm91cHNGaXhlZExldmVsGAsgASgJQhLCPg9eW2EtekEtWjAtOV9d",
            "KyQSOAocbmFtdXJHcm91cHNDb25maWd1cmFibGVMZXZlbBgMIAEoCUISwj4P",
            "XlthLXpBLVowLTlfXSskEg8KB2dyb3VwTm8YDSABKA0SDwoHZXZlbnRObxgO",
            "IAEoDRI7Cg1jb25maWd1cmF0aW9uGA8gASgOMiQuS1JPSE5FLk1ldGFtb2Rl",
            "bC5FbnVtLkNvbmZpZ3VyYXRpb24SMwoKdXBkYXRlTW9kZRgQIAEoDjIfLktS",
            "T0hORS5NZXRhbW9kZWwuRW51bS5STG9nTW9kZRIZChFwZXJzaXN0ZW50U3Rv",
            "cmFnZRgRIAEoCBI9Cg5uYW11clJlbGV2YW5jZRgSIAEoDjIlLktST0hORS5N",
            "ZXRhbW9kZWwuRW51bS5OYW11clJlbGV2YW5jZSK1AgoFR3JvdXASIQoFbGFi",
            "ZWwYASABKAlCEsI+D15bYS16QS1aMC05X10rJBIxChVuYW11ckdyb3Vwc0Zp",
            "eGVkTGV2ZWwYAiABKAlCEsI+D15bYS16QS1aMC05X10rJBI4ChxuYW11ckdy",
            "b3Vwc0NvbmZpZ3VyYWJsZUxldmVsGAMgASgJQhLCPg9eW2EtekEtWjAtOV9d",
            "KyQSDwoHZ3JvdXBObxgEIAEoDRIPCgdldmVudE5vGAUgASgNEjsKDWNvbmZp",
            "Z3VyYXRpb24YBiABKA4yJC5LUk9ITkUuTWV0YW1vZGVsLkVudW0uQ29uZmln",
            "dXJhdGlvbhI9Cg5uYW11clJlbGV2YW5jZRgHIAEoDjIlLktST0hORS5NZXRh",
            "bW9kZWwuRW51bS5OYW11clJlbGV2YW5jZSJnCgpOYW11ckdyb3VwEgoKAmlk",
            "GAEgASgNEiEKBWxhYmVsGAIgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSKgoO",
            "ZGlzcGxheU1lc3NhZ2UYAyABKAlCEsI+D15bYS16QS1aMC05X10rJCLoAgoJ",
            "TWV0YU1vZGVsEjAKBmV2ZW50cxgBIAMoCzIgLktST0hORS5NZXRhbW9kZWwu",
            "TG9nRXZlbnQuRXZlbnQSTgoNZ3JvdXBzQnlMYWJlbBgCIAMoCzI3LktST0hO",
            "RS5NZXRhbW9kZWwuTG9nRXZlbnQuTWV0YU1vZGVsLkdyb3Vwc0J5TGFiZWxF",
            "bnRyeRJAChFjb25maWdOYW11ckdyb3VwcxgDIAMoCzIlLktST0hORS5NZXRh",
            "bW9kZWwuTG9nRXZlbnQuTmFtdXJHcm91cBI/ChBmaXhlZE5hbXVyR3JvdXBz",
            "GAQgAygLMiUuS1JPSE5FLk1ldGFtb2RlbC5Mb2dFdmVudC5OYW11ckdyb3Vw",
            "GlYKEkdyb3Vwc0J5TGFiZWxFbnRyeRILCgNrZXkYASABKAkSLwoFdmFsdWUY",
            "AiABKAsyIC5LUk9ITkUuTWV0YW1vZGVsLkxvZ0V2ZW50Lkdyb3VwOgI4AWIG",
            "cHJvdG8z"));
      // FromGeneratedCode parses the bytes and resolves imported type references against the
      // dependency descriptors passed here. The GeneratedClrTypeInfo entries must follow the order
      // in which the messages appear in the descriptor. Each names array binds descriptor fields
      // to C# properties by name, so renaming a property without updating its array breaks
      // reflection access. MetaModel's single null nested-type slot stands for the map entry
      // behind GroupsByLabel, which has no CLR class of its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::JALDETO.Metamodel.FieldOptionReflection.Descriptor, global::JALDETO.Metamodel.Enum.EnumReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.LogEvent.Event), global::JALDETO.Metamodel.LogEvent.Event.Parser, new[]{ "Id", "Label", "Description", "DisplayMessage", "SymbolGlobalInternal", "SymbolGlobalSingle", "SymbolLocal", "ProducerMcu", "ProducerComponent", "SingleEventMapping", "NamurGroupsFixedLevel", "NamurGroupsConfigurableLevel", "GroupNo", "EventNo", "Configuration", "UpdateMode", "PersistentStorage", "NamurRelevance" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.LogEvent.Group), global::JALDETO.Metamodel.LogEvent.Group.Parser, new[]{ "Label", "NamurGroupsFixedLevel", "NamurGroupsConfigurableLevel", "GroupNo", "EventNo", "Configuration", "NamurRelevance" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.LogEvent.NamurGroup), global::JALDETO.Metamodel.LogEvent.NamurGroup.Parser, new[]{ "Id", "Label", "DisplayMessage" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.LogEvent.MetaModel), global::JALDETO.Metamodel.LogEvent.MetaModel.Parser, new[]{ "Events", "GroupsByLabel", "ConfigNamurGroups", "FixedNamurGroups" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }

  }
}

#endregion Designer generated code
