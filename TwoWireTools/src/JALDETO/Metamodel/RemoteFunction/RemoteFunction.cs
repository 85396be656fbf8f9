/*
 * Describes a callable remote function as a protobuf message and registers its type description so
 * the protobuf runtime can parse, print and reflect over it. The static reflection holder builds
 * the file descriptor once from embedded serialized bytes. It links that descriptor to the
 * field-option and enum descriptors it depends on, and binds each CLR message type to its parser
 * and property names. RemoteFunction keeps one private field per message field, and its string
 * setters reject null. The write, size, hash and merge methods skip any field at its default
 * (empty string, zero, false, AccessLevel.User), so WriteTo and CalculateSize must stay in step
 * with each other.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.RemoteFunction {

  /// <summary>Holder for reflection information generated from RemoteFunction.proto</summary>
  public static class RemoteFunctionReflection {

    #region Descriptor
    /// <summary>File descriptor for RemoteFunction.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the value set by the static constructor, which the runtime runs before any first
      // access to the class.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once in the static constructor and never reassigned afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once before first use. It decodes the base64 text into the serialized file description,
    /// then builds the FileDescriptor from it. The dependency array must list the descriptors of
    /// the files this one imports. The order of the type-info list must match the order of message
    /// types in the bytes, because RemoteFunction.Descriptor reads MessageTypes[0].
    /// </summary>
    static RemoteFunctionReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRSZW1vdGVGdW5jdGlvbi5wcm90bxIfS1JPSE5FLk1ldGFtb2RlbC5SZW1v",
            "dGVGdW5jdGlvbhoRRmllbGRPcHRpb24ucHJvdG8aCkVudW0ucHJvdG8i7QMK",
            "DlJlbW90ZUZ1bmN0aW9uEiEKBWxhYmVsGAEgASgJQhLCPg9eW2EtekEtWjAt",
            "OV9dKyQSJwoLZGVzY3JpcHRpb24YAiABKAlCEsI+D15bYS16QS1aMC05X10r",
            "JBIoCgxmdW5jdGlvbk5hbWUYAyABKAlCEsI+D15bYS16QS1aMC05X10rJBIm",
            "CgpyZXR1cm5UeXBlGAQgASgJQhLCPg9eW2EtekEtWjAtOV9dKyQSKQoNYXJn",
            "dW1lbnRUeXBlcxgFIAMoCUISwj4PXlthLXpBLVowLTlfXSskEiIKD2dkY09i",
            "amVjdE51bWJlchgGIAEoDUIJyD6ACNA+//8DEiUKEmdkY09iamVjdFN1Yk51",
            "bWJlchgHIAEoDUIJyD6ACNA+//8DEiYKCnN5c3RlbU5vZGUYCCABKAlCEsI+",
            "D15bYS16QS1aMC05X10rJBIlCgljb21wb25lbnQYCSABKAlCEsI+D15bYS16",
            "QS1aMC05X10rJBIpCg1pbmNsdWRlSGVhZGVyGAogASgJQhLCPg9eW2EtekEt",
            "WjAtOV9dKyQSNwoLYWNjZXNzTGV2ZWwYCyABKA4yIi5LUk9ITkUuTWV0YW1v",
            "ZGVsLkVudW0uQWNjZXNzTGV2ZWwSFAoMaXNEZXByZWNhdGVkGAwgASgIIuAB",
            "CglNZXRhTW9kZWwSZAoVcmVtb3RlRnVuY3Rpb25zQnlOYW1lGAEgAygLMkUu",
            "S1JPSE5FLk1ldGFtb2RlbC5SZW1vdGVGdW5jdGlvbi5NZXRhTW9kZWwuUmVt",
            "b3RlRnVuY3Rpb25zQnlOYW1lRW50cnkabQoaUmVtb3RlRnVuY3Rpb25zQnlO",
            "YW1lRW50cnkSCwoDa2V5GAEgASgJEj4KBXZhbHVlGAIgASgLMi8uS1JPSE5F",
            "Lk1ldGFtb2RlbC5SZW1vdGVGdW5jdGlvbi5SZW1vdGVGdW5jdGlvbjoCOAFi",
            "BnByb3RvMw=="));
      // Each property-name array must follow the message's field order so reflection maps each
      // field to its C# property. The final array with one null entry for MetaModel stands for its
      // nested map entry type, which has no CLR class of its own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { FieldOptionReflection.Descriptor, global::JALDETO.Metamodel.Enum.EnumReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.RemoteFunction.RemoteFunction), global::JALDETO.Metamodel.RemoteFunction.RemoteFunction.Parser, new[]{ "Label", "Description", "FunctionName", "ReturnType", "ArgumentTypes", "GdcObjectNumber", "GdcObjectSubNumber", "SystemNode", "Component", "IncludeHeader", "AccessLevel", "IsDeprecated" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::JALDETO.Metamodel.RemoteFunction.MetaModel), global::JALDETO.Metamodel.RemoteFunction.MetaModel.Parser, new[]{ "RemoteFunctionsByName" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Represents a remote function.
  /// </summary>
  public sealed class RemoteFunction : pb::IMessage<RemoteFunction> {
    /// <summary>
    /// Shared parser whose factory creates an empty RemoteFunction for each parse;
    /// MergeFrom(CodedInputStream) then fills that instance.
    /// </summary>
    private static readonly pb::MessageParser<RemoteFunction> _parser = new pb::MessageParser<RemoteFunction>(() => new RemoteFunction());
    /// <summary>
    /// Collects fields read from input whose tags this class does not recognise, so they survive a
    /// parse-and-write round trip; stays null until the first such field is seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RemoteFunction> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is the first message type in the file descriptor, matching the first entry of the
      // type-info list in the reflection holder.
      get { return global::JALDETO.Metamodel.RemoteFunction.RemoteFunctionReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "label" field.</summary>
    public const int LabelFieldNumber = 1;
    /// <summary>
    /// Strings start empty rather than null, matching the non-null rule that the setters enforce
    /// and that the Length checks elsewhere rely on.
    /// </summary>
    private string label_ = "";
    /// <summary>Field number for the "description" field.</summary>
    public const int DescriptionFieldNumber = 2;
    private string description_ = "";
    /// <summary>Field number for the "functionName" field.</summary>
    public const int FunctionNameFieldNumber = 3;
    private string functionName_ = "";
    /// <summary>Field number for the "returnType" field.</summary>
    public const int ReturnTypeFieldNumber = 4;
    private string returnType_ = "";
    /// <summary>Field number for the "argumentTypes" field.</summary>
    public const int ArgumentTypesFieldNumber = 5;
    /// <summary>
    /// Codec for repeated field 5: tag 42 is (5 &lt;&lt; 3) | 2, the length-delimited wire type, so
    /// each list element is written with its own tag.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_argumentTypes_codec
        = pb::FieldCodec.ForString(42);
    private readonly pbc::RepeatedField<string> argumentTypes_ = new pbc::RepeatedField<string>();
    /// <summary>Field number for the "gdcObjectNumber" field.</summary>
    public const int GdcObjectNumberFieldNumber = 6;
    /// <summary>
    /// Zero is this field's default and is never written to the output.
    /// </summary>
    private uint gdcObjectNumber_;
    /// <summary>Field number for the "gdcObjectSubNumber" field.</summary>
    public const int GdcObjectSubNumberFieldNumber = 7;
    private uint gdcObjectSubNumber_;
    /// <summary>Field number for the "systemNode" field.</summary>
    public const int SystemNodeFieldNumber = 8;
    private string systemNode_ = "";
    /// <summary>Field number for the "component" field.</summary>
    public const int ComponentFieldNumber = 9;
    private string component_ = "";
    /// <summary>Field number for the "includeHeader" field.</summary>
    public const int IncludeHeaderFieldNumber = 10;
    private string includeHeader_ = "";
    /// <summary>Field number for the "accessLevel" field.</summary>
    public const int AccessLevelFieldNumber = 11;
    /// <summary>
    /// User is treated as this field's default: it is omitted when writing, left out of the hash
    /// and never copied over an existing value by MergeFrom.
    /// </summary>
    private global::JALDETO.Metamodel.Enum.AccessLevel accessLevel_ = global::JALDETO.Metamodel.Enum.AccessLevel.User;
    /// <summary>Field number for the "isDeprecated" field.</summary>
    public const int IsDeprecatedFieldNumber = 12;
    private bool isDeprecated_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RemoteFunction() {
    }

    /// <summary>
    /// Strings are immutable, so sharing them with the source is harmless. The argument list and
    /// the unknown-field set are cloned instead, so the copy can be changed without affecting the
    /// source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RemoteFunction(RemoteFunction other) : this() {
      label_ = other.label_;
      description_ = other.description_;
      functionName_ = other.functionName_;
      returnType_ = other.returnType_;
      argumentTypes_ = other.argumentTypes_.Clone();
      gdcObjectNumber_ = other.gdcObjectNumber_;
      gdcObjectSubNumber_ = other.gdcObjectSubNumber_;
      systemNode_ = other.systemNode_;
      component_ = other.component_;
      includeHeader_ = other.includeHeader_;
      accessLevel_ = other.accessLevel_;
      isDeprecated_ = other.isDeprecated_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RemoteFunction Clone() {
      return new RemoteFunction(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Label {
      get { return label_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so the string fields never hold null.
        label_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FunctionName {
      get { return functionName_; }
      set {
        functionName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ReturnType {
      get { return returnType_; }
      set {
        returnType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>
    /// Has no setter: callers change the list in place but cannot replace it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> ArgumentTypes {
      get { return argumentTypes_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint GdcObjectNumber {
      get { return gdcObjectNumber_; }
      set {
        gdcObjectNumber_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint GdcObjectSubNumber {
      get { return gdcObjectSubNumber_; }
      set {
        gdcObjectSubNumber_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SystemNode {
      get { return systemNode_; }
      set {
        systemNode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Component {
      get { return component_; }
      set {
        component_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string IncludeHeader {
      get { return includeHeader_; }
      set {
        includeHeader_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::JALDETO.Metamodel.Enum.AccessLevel AccessLevel {
      get { return accessLevel_; }
      set {
        accessLevel_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsDeprecated {
      get { return isDeprecated_; }
      set {
        isDeprecated_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RemoteFunction);
    }

    /// <summary>
    /// Compares every field in turn, the argument lists element by element, and finally the unknown
    /// fields. Two messages parsed from inputs that differ only in unrecognised fields are
    /// therefore not equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RemoteFunction other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Label != other.Label) return false;
      if (Description != other.Description) return false;
      if (FunctionName != other.FunctionName) return false;
      if (ReturnType != other.ReturnType) return false;
      if(!argumentTypes_.Equals(other.argumentTypes_)) return false;
      if (GdcObjectNumber != other.GdcObjectNumber) return false;
      if (GdcObjectSubNumber != other.GdcObjectSubNumber) return false;
      if (SystemNode != other.SystemNode) return false;
      if (Component != other.Component) return false;
      if (IncludeHeader != other.IncludeHeader) return false;
      if (AccessLevel != other.AccessLevel) return false;
      if (IsDeprecated != other.IsDeprecated) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts from 1 and mixes in only non-default fields with XOR. A field at its default adds
      // nothing, which keeps hashes consistent with Equals.
      int hash = 1;
      if (Label.Length != 0) hash ^= Label.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (FunctionName.Length != 0) hash ^= FunctionName.GetHashCode();
      if (ReturnType.Length != 0) hash ^= ReturnType.GetHashCode();
      hash ^= argumentTypes_.GetHashCode();
      if (GdcObjectNumber != 0) hash ^= GdcObjectNumber.GetHashCode();
      if (GdcObjectSubNumber != 0) hash ^= GdcObjectSubNumber.GetHashCode();
      if (SystemNode.Length != 0) hash ^= SystemNode.GetHashCode();
      if (Component.Length != 0) hash ^= Component.GetHashCode();
      if (IncludeHeader.Length != 0) hash ^= IncludeHeader.GetHashCode();
      if (AccessLevel != global::JALDETO.Metamodel.Enum.AccessLevel.User) hash ^= AccessLevel.GetHashCode();
      if (IsDeprecated != false) hash ^= IsDeprecated.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Each tag byte is (field number &lt;&lt; 3) | wire type. For example, Label is field 1 with
    /// wire type 2, giving 10, and IsDeprecated is field 12 with wire type 0, giving 96. Fields at
    /// their default are skipped, and unknown fields are appended last so they are kept.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Label.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Label);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Description);
      }
      if (FunctionName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(FunctionName);
      }
      if (ReturnType.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ReturnType);
      }
      // Writes one tag-42 record per element and nothing at all when the list is empty.
      argumentTypes_.WriteTo(output, _repeated_argumentTypes_codec);
      if (GdcObjectNumber != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(GdcObjectNumber);
      }
      if (GdcObjectSubNumber != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(GdcObjectSubNumber);
      }
      if (SystemNode.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(SystemNode);
      }
      if (Component.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(Component);
      }
      if (IncludeHeader.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(IncludeHeader);
      }
      if (AccessLevel != global::JALDETO.Metamodel.Enum.AccessLevel.User) {
        output.WriteRawTag(88);
        output.WriteEnum((int) AccessLevel);
      }
      if (IsDeprecated != false) {
        output.WriteRawTag(96);
        output.WriteBool(IsDeprecated);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes WriteTo emits. Every field number here is at most 15, so each
    /// tag takes one byte, which is the leading 1. Example: a Label of "abc" adds 1 tag byte, 1
    /// length byte and 3 text bytes, 5 in total.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Label.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Label);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (FunctionName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FunctionName);
      }
      if (ReturnType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ReturnType);
      }
      size += argumentTypes_.CalculateSize(_repeated_argumentTypes_codec);
      if (GdcObjectNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GdcObjectNumber);
      }
      if (GdcObjectSubNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GdcObjectSubNumber);
      }
      if (SystemNode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SystemNode);
      }
      if (Component.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Component);
      }
      if (IncludeHeader.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(IncludeHeader);
      }
      if (AccessLevel != global::JALDETO.Metamodel.Enum.AccessLevel.User) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AccessLevel);
      }
      if (IsDeprecated != false) {
        // A true bool costs one tag byte plus a one-byte varint value.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Only non-default values in other overwrite this message, so a merge cannot reset a field to
    /// its default. For example, if this has Label "a" and other has Label "", Label stays "a".
    /// Argument types are appended rather than replaced, and a null other is ignored.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RemoteFunction other) {
      if (other == null) {
        return;
      }
      if (other.Label.Length != 0) {
        Label = other.Label;
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      if (other.FunctionName.Length != 0) {
        FunctionName = other.FunctionName;
      }
      if (other.ReturnType.Length != 0) {
        ReturnType = other.ReturnType;
      }
      argumentTypes_.Add(other.argumentTypes_);
      if (other.GdcObjectNumber != 0) {
        GdcObjectNumber = other.GdcObjectNumber;
      }
      if (other.GdcObjectSubNumber != 0) {
        GdcObjectSubNumber = other.GdcObjectSubNumber;
      }
      if (other.SystemNode.Length != 0) {
        SystemNode = other.SystemNode;
      }
      if (other.Component.Length != 0) {
        Component = other.Component;
      }
      if (other.IncludeHeader.Length != 0) {
        IncludeHeader = other.IncludeHeader;
      }
      if (other.AccessLevel != global::JALDETO.Metamodel.Enum.AccessLevel.User) {
        AccessLevel = other.AccessLevel;
      }
      if (other.IsDeprecated != false) {
        IsDeprecated = other.IsDeprecated;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at end of input. Each case tag follows the same (field
    /// &lt;&lt; 3) | wire type rule as WriteTo, and any tag not listed goes to the unknown-field
    /// set. A scalar that appears more than once keeps the last value read.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            Label = input.ReadString();
            break;
          }
          case 18: {
            Description = input.ReadString();
            break;
          }
          case 26: {
            FunctionName = input.ReadString();
            break;
          }
          case 34: {
            ReturnType = input.ReadString();
            break;
          }
          case 42: {
            // Appends the string at the current tag to the list, so repeated records accumulate
            // instead of replacing earlier ones.
            argumentTypes_.AddEntriesFrom(input, _repeated_argumentTypes_codec);
            break;
          }
          case 48: {
            GdcObjectNumber = input.ReadUInt32();
            break;
          }
          case 56: {
            GdcObjectSubNumber = input.ReadUInt32();
            break;
          }
          case 66: {
            SystemNode = input.ReadString();
            break;
          }
          case 74: {
            Component = input.ReadString();
            break;
          }
          case 82: {
            IncludeHeader = input.ReadString();
            break;
          }
          case 88: {
            // Assigns the backing field directly through a cast, so an integer outside the named
            // enum values is kept as that integer rather than rejected.
            accessLevel_ = (global::JALDETO.Metamodel.Enum.AccessLevel) input.ReadEnum();
            break;
          }
          case 96: {
            IsDeprecated = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
