/*
 * Builds and exposes the file descriptor for the default-value messages, created once in a static
 * constructor. The constructor decodes the embedded serialized descriptor and resolves it against
 * the field-option descriptor it depends on. It then links three CLR types to their message
 * definitions: DefaultValue (Id, ActualValue), DefaultValues (DefaultValues_) and MetaModel
 * (DefaultValuesByName). The order of those entries must match the order of the message types in
 * the descriptor.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.DefaultValue {

  /// <summary>Holder for reflection information generated from DefaultValue.proto</summary>
  public static class DefaultValueReflection {

    #region Descriptor
    /// <summary>File descriptor for DefaultValue.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the descriptor built once in the static constructor; the runtime runs that
      // constructor before the first access.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static DefaultValueReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJEZWZhdWx0VmFsdWUucHJvdG8SHUtST0hORS5NZXRhbW9kZWwuRGVmYXVs",
            "dFZhbHVlGhFGaWVsZE9wdGlvbi5wcm90byIvCgxEZWZhdWx0VmFsdWUSCgoC",
            "aWQYASABKA0SEwoLYWN0dWFsVmFsdWUYAiABKAkiUwoNRGVmYXVsdFZhbHVl",
            "cxJCCg1kZWZhdWx0VmFsdWVzGAEgAygLMisuS1JPSE5FLk1ldGFtb2RlbC5E",
            "ZWZhdWx0VmFsdWUuRGVmYXVsdFZhbHVlItUBCglNZXRhTW9kZWwSXgoTZGVm",
            "YXVsdFZhbHVlc0J5TmFtZRgBIAMoCzJBLktST0hORS5NZXRhbW9kZWwuRGVm",
            "YXVsdFZhbHVlLk1ldGFNb2RlbC5EZWZhdWx0VmFsdWVzQnlOYW1lRW50cnka",
            "aAoYRGVmYXVsdFZhbHVlc0J5TmFtZUVudHJ5EgsKA2tleRgBIAEoCRI7CgV2",
            "YWx1ZRgCIAEoCzIsLktST0hORS5NZXRhbW9kZWwuRGVmYXVsdFZhbHVlLkRl",
            "ZmF1bHRWYWx1ZXM6AjgBYgZwcm90bzM="));
      // The dependency array must list every file the serialized descriptor imports, or building
      // it fails. MetaModel gets one nested-type entry of null, a nested type with no CLR class of
      // its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::JALDETO.Metamodel.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.DefaultValue.DefaultValue), global::JALDETO.Metamodel.DefaultValue.DefaultValue.Parser, new[]{ "Id", "ActualValue" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.DefaultValue.DefaultValues), global::JALDETO.Metamodel.DefaultValue.DefaultValues.Parser, new[]{ "DefaultValues_" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.DefaultValue.MetaModel), global::JALDETO.Metamodel.DefaultValue.MetaModel.Parser, new[]{ "DefaultValuesByName" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }
    #endregion

  }
}
