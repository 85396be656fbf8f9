/*
 * Holds a system-level model as a protobuf message: a bool flag, a string number and a map of
 * SystemNode messages keyed by string. Its type description is the message type at index 2 of
 * SystemReflection's file descriptor. Default values (false, empty string, empty map) are left out
 * of output, size and hash. MergeFrom keeps existing values unless the other side is non-default,
 * and fields with unrecognised tags are kept in an unknown-field set so they survive a round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.System {

  #region Messages
  public sealed class MetaModel : pb::IMessage<MetaModel> {
    private static readonly pb::MessageParser<MetaModel> _parser = new pb::MessageParser<MetaModel>(() => new MetaModel());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<MetaModel> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::JALDETO.Metamodel.System.SystemReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public const int IsSafeFieldNumber = 1;
    private bool isSafe_;
    public const int CgNumberFieldNumber = 2;
    private string cgNumber_ = "";
    public const int SystemNodesFieldNumber = 3;
    /// <summary>
    /// Each map entry is written as a nested message under tag 26 (field 3, length-delimited).
    /// Inside that message the string key sits under tag 10 and the SystemNode value under tag 18.
    /// </summary>
    private static readonly pbc::MapField<string, global::JALDETO.Metamodel.System.SystemNode>.Codec _map_systemNodes_codec
        = new pbc::MapField<string, global::JALDETO.Metamodel.System.SystemNode>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForMessage(18, global::JALDETO.Metamodel.System.SystemNode.Parser), 26);
    private readonly pbc::MapField<string, global::JALDETO.Metamodel.System.SystemNode> systemNodes_ = new pbc::MapField<string, global::JALDETO.Metamodel.System.SystemNode>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MetaModel() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MetaModel(MetaModel other) : this() {
      isSafe_ = other.isSafe_;
      cgNumber_ = other.cgNumber_;
      // The map is cloned so the copy gets its own dictionary, and adding or removing entries on
      // one does not affect the other.
      systemNodes_ = other.systemNodes_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MetaModel Clone() {
      return new MetaModel(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsSafe {
      get { return isSafe_; }
      set {
        isSafe_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string CgNumber {
      get { return cgNumber_; }
      set {
        cgNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::MapField<string, global::JALDETO.Metamodel.System.SystemNode> SystemNodes {
      get { return systemNodes_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as MetaModel);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(MetaModel other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsSafe != other.IsSafe) return false;
      if (CgNumber != other.CgNumber) return false;
      // Map equality compares entries by key and value, independent of the order in which they
      // were added.
      if (!SystemNodes.Equals(other.SystemNodes)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (IsSafe != false) hash ^= IsSafe.GetHashCode();
      if (CgNumber.Length != 0) hash ^= CgNumber.GetHashCode();
      hash ^= SystemNodes.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 8 is field 1 with the varint wire type, and tag 18 below is field 2 with the
      // length-delimited wire type.
      if (IsSafe != false) {
        output.WriteRawTag(8);
        output.WriteBool(IsSafe);
      }
      if (CgNumber.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(CgNumber);
      }
      systemNodes_.WriteTo(output, _map_systemNodes_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // A true bool costs one tag byte and one value byte, so 2 bytes in total.
      if (IsSafe != false) {
        size += 1 + 1;
      }
      if (CgNumber.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CgNumber);
      }
      size += systemNodes_.CalculateSize(_map_systemNodes_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(MetaModel other) {
      if (other == null) {
        return;
      }
      if (other.IsSafe != false) {
        IsSafe = other.IsSafe;
      }
      if (other.CgNumber.Length != 0) {
        CgNumber = other.CgNumber;
      }
      // Entries from other are added to this map rather than replacing it, so existing keys not
      // present in other remain.
      systemNodes_.Add(other.systemNodes_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            IsSafe = input.ReadBool();
            break;
          }
          case 18: {
            CgNumber = input.ReadString();
            break;
          }
          case 26: {
            // Each tag-26 record holds one key/value entry, which the codec decodes and adds to
            // the map.
            systemNodes_.AddEntriesFrom(input, _map_systemNodes_codec);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
