/*
 * Defines two protocol buffer messages. Block carries an id, a component id, a list of parameter
 * ids, a BlockType and four lists of strings. MetaModel holds Component and Block messages in two
 * maps keyed by unsigned integers. Both follow one pattern: WriteTo emits non-default fields in
 * field-number order, CalculateSize predicts exactly those bytes, and MergeFrom(CodedInputStream)
 * reads tags until the input ends, routing each to a field or, when unrecognized, into
 * _unknownFields so it survives a round trip. Each message finds its schema by position in the
 * ComponentReflection descriptor.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.Component {

  /// <summary>
  /// parameter block descriptor
  /// </summary>
  public sealed class Block : pb::IMessage<Block> {
    /// <summary>
    /// Holds wire data this class has no case for; it stays null until such data arrives, and it is
    /// written back, compared and hashed along with the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Block> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 into the file descriptor's message types must match Block's position there, or
      // reflection and JSON formatting would use another message's schema.
      get { return global::JALDETO.Metamodel.Component.ComponentReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private uint id_;

    /// <summary>Field number for the "component_id" field.</summary>
    public const int ComponentIdFieldNumber = 2;
    private uint componentId_;

    /// <summary>Field number for the "parameter_ids" field.</summary>
    public const int ParameterIdsFieldNumber = 3;
    /// <summary>
    /// Readonly and exposed only through a getter, so callers can change the list's contents but
    /// never replace the list; only the copy constructor reassigns it.
    /// </summary>
    private readonly pbc::RepeatedField<uint> parameterIds_ = new pbc::RepeatedField<uint>();

    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 4;
    /// <summary>
    /// Zero is BlockType.Gpd, so a Gpd block looks the same as one whose type was never set, and it
    /// is not written to the wire.
    /// </summary>
    private global::JALDETO.Metamodel.Enum.BlockType type_ = 0;

    /// <summary>Field number for the "access" field.</summary>
    public const int AccessFieldNumber = 5;
    private readonly pbc::RepeatedField<string> access_ = new pbc::RepeatedField<string>();

    /// <summary>Field number for the "deploy" field.</summary>
    public const int DeployFieldNumber = 6;
    private readonly pbc::RepeatedField<string> deploy_ = new pbc::RepeatedField<string>();

    /// <summary>Field number for the "origin" field.</summary>
    public const int OriginFieldNumber = 7;
    private readonly pbc::RepeatedField<string> origin_ = new pbc::RepeatedField<string>();

    /// <summary>Field number for the "activation" field.</summary>
    public const int ActivationFieldNumber = 8;
    private readonly pbc::RepeatedField<string> activation_ = new pbc::RepeatedField<string>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Block() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Block(Block other) : this() {
      id_ = other.id_;
      componentId_ = other.componentId_;
      // Each repeated field is cloned so the new message owns its own lists; adding to one copy's
      // lists leaves the other copy's lists unchanged.
      parameterIds_ = other.parameterIds_.Clone();
      type_ = other.type_;
      access_ = other.access_.Clone();
      deploy_ = other.deploy_.Clone();
      origin_ = other.origin_.Clone();
      activation_ = other.activation_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Block Clone() {
      return new Block(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ComponentId {
      get { return componentId_; }
      set {
        componentId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<uint> ParameterIds {
      get { return parameterIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::JALDETO.Metamodel.Enum.BlockType Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> Access {
      get { return access_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> Deploy {
      get { return deploy_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> Origin {
      get { return origin_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> Activation {
      get { return activation_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A null argument, or one that is not a Block, becomes null through the cast and so compares
      // unequal.
      return Equals(other as Block);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Block other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars are compared first, then lists element by element in order, so the same parameter
      // ids in a different order make two blocks unequal.
      if (Id != other.Id) return false;
      if (ComponentId != other.ComponentId) return false;
      if(!parameterIds_.Equals(other.parameterIds_)) return false;
      if (Type != other.Type) return false;
      if(!access_.Equals(other.access_)) return false;
      if(!deploy_.Equals(other.deploy_)) return false;
      if(!origin_.Equals(other.origin_)) return false;
      if(!activation_.Equals(other.activation_)) return false;
      // Unknown fields count too: two blocks with equal known fields but different unrecognized
      // wire data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Zero-valued scalars are skipped, matching WriteTo, which also treats zero as unset.
      if (Id != 0) hash ^= Id.GetHashCode();
      if (ComponentId != 0) hash ^= ComponentId.GetHashCode();
      hash ^= parameterIds_.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      hash ^= access_.GetHashCode();
      hash ^= deploy_.GetHashCode();
      hash ^= origin_.GetHashCode();
      hash ^= activation_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Returns the message as JSON text for logs and debugging, not as its wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Id != 0) {
        // A raw tag is the field number shifted left three bits, ORed with the wire type. Field 1
        // as a varint gives 1<<3|0 = 8, and the tags 16 and 32 below follow the same rule for
        // fields 2 and 4.
        output.WriteRawTag(8);
        output.WriteUInt32(Id);
      }
      if (ComponentId != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(ComponentId);
      }
      // The codec carries tag 26 (field 3, wire type 2), so the ids go out packed as one
      // length-delimited run rather than one tag per id; an empty list writes nothing.
      parameterIds_.WriteTo(output, _repeated_parameterIds_codec);
      if (Type != 0) {
        output.WriteRawTag(32);
        output.WriteEnum((int) Type);
      }
      // Tags 42, 50, 58 and 66 are fields 5 to 8 with wire type 2; each string is written as its
      // own tagged entry, in list order.
      access_.WriteTo(output, _repeated_access_codec);
      deploy_.WriteTo(output, _repeated_deploy_codec);
      origin_.WriteTo(output, _repeated_origin_codec);
      activation_.WriteTo(output, _repeated_activation_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Id != 0) {
        // Every field number here is below 16, so its tag fits in one byte, hence the 1; the
        // varint adds the rest. For example, Id 300 needs two varint bytes, giving 3 in total.
        // This sum must track WriteTo byte for byte, because length prefixes and buffer sizes are
        // computed from it.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
      }
      if (ComponentId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ComponentId);
      }
      size += parameterIds_.CalculateSize(_repeated_parameterIds_codec);
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      size += access_.CalculateSize(_repeated_access_codec);
      size += deploy_.CalculateSize(_repeated_deploy_codec);
      size += origin_.CalculateSize(_repeated_origin_codec);
      size += activation_.CalculateSize(_repeated_activation_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Block other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Scalars are copied only when the source value is nonzero, so merging can never reset a
      // field to zero; merging a block with Id 0 into one with Id 5 keeps 5.
      if (other.Id != 0) {
        Id = other.Id;
      }
      if (other.ComponentId != 0) {
        ComponentId = other.ComponentId;
      }
      // Lists are appended, not replaced, and duplicates are kept: merging ids [1,2] into [2]
      // gives [2,1,2].
      parameterIds_.Add(other.parameterIds_);
      if (other.Type != 0) {
        Type = other.Type;
      }
      access_.Add(other.access_);
      deploy_.Add(other.deploy_);
      origin_.Add(other.origin_);
      activation_.Add(other.activation_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; a message has no
      // terminator of its own.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag without a case, including a known field sent with an unexpected wire type,
            // is kept here instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 8: {
            Id = input.ReadUInt32();
            break;
          }
          case 16: {
            ComponentId = input.ReadUInt32();
            break;
          }
          // Both encodings of field 3 are accepted, 26 for a packed run and 24 for a single
          // unpacked varint, so input from either kind of writer parses.
          case 26:
          case 24: {
            parameterIds_.AddEntriesFrom(input, _repeated_parameterIds_codec);
            break;
          }
          case 32: {
            // Sets the backing field directly with the raw number cast to BlockType, so a value
            // outside the four named members is kept as it is rather than rejected.
            type_ = (global::JALDETO.Metamodel.Enum.BlockType) input.ReadEnum();
            break;
          }
          case 42: {
            access_.AddEntriesFrom(input, _repeated_access_codec);
            break;
          }
          case 50: {
            deploy_.AddEntriesFrom(input, _repeated_deploy_codec);
            break;
          }
          case 58: {
            origin_.AddEntriesFrom(input, _repeated_origin_codec);
            break;
          }
          case 66: {
            activation_.AddEntriesFrom(input, _repeated_activation_codec);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Creates an empty Block for each parse, into which the input is then merged.
    /// </summary>
    private static readonly pb::MessageParser<Block> _parser = new pb::MessageParser<Block>(() => new Block());
    private static readonly pb::FieldCodec<uint> _repeated_parameterIds_codec
        = pb::FieldCodec.ForUInt32(26);
    private static readonly pb::FieldCodec<string> _repeated_access_codec
        = pb::FieldCodec.ForString(42);
    private static readonly pb::FieldCodec<string> _repeated_deploy_codec
        = pb::FieldCodec.ForString(50);
    private static readonly pb::FieldCodec<string> _repeated_origin_codec
        = pb::FieldCodec.ForString(58);
    private static readonly pb::FieldCodec<string> _repeated_activation_codec
        = pb::FieldCodec.ForString(66);
  }

  /// <summary>
  /// Holds components and blocks in two maps keyed by unsigned ids; both maps start empty and are
  /// never replaced, only filled.
  /// </summary>
  public sealed class MetaModel : pb::IMessage<MetaModel> {
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<MetaModel> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 in the file descriptor's message list, one position after Block.
      get { return global::JALDETO.Metamodel.Component.ComponentReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "component_by_id" field.</summary>
    public const int ComponentByIdFieldNumber = 1;
    private readonly pbc::MapField<uint, global::JALDETO.Metamodel.Component.Component> componentById_ = new pbc::MapField<uint, global::JALDETO.Metamodel.Component.Component>();

    /// <summary>Field number for the "blocks_by_id" field.</summary>
    public const int BlocksByIdFieldNumber = 2;
    private readonly pbc::MapField<uint, global::JALDETO.Metamodel.Component.Block> blocksById_ = new pbc::MapField<uint, global::JALDETO.Metamodel.Component.Block>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MetaModel() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MetaModel(MetaModel other) : this() {
      // The copy gets its own maps, so adding or removing keys on one MetaModel does not affect
      // the other.
      componentById_ = other.componentById_.Clone();
      blocksById_ = other.blocksById_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MetaModel Clone() {
      return new MetaModel(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::MapField<uint, global::JALDETO.Metamodel.Component.Component> ComponentById {
      get { return componentById_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::MapField<uint, global::JALDETO.Metamodel.Component.Block> BlocksById {
      get { return blocksById_; }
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
      // Map equality compares key-value pairs regardless of insertion order and checks each value
      // with its own Equals, so one differing string inside a Block makes the models unequal.
      if (!ComponentById.Equals(other.ComponentById)) return false;
      if (!BlocksById.Equals(other.BlocksById)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= ComponentById.GetHashCode();
      hash ^= BlocksById.GetHashCode();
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
      // Each map entry is written as a nested message under tag 10 or 18, holding the key under
      // tag 8 and the value under tag 18.
      componentById_.WriteTo(output, _map_componentById_codec);
      blocksById_.WriteTo(output, _map_blocksById_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // Mirrors WriteTo: each entry's size includes its outer tag, its length prefix, the key and
      // the value.
      size += componentById_.CalculateSize(_map_componentById_codec);
      size += blocksById_.CalculateSize(_map_blocksById_codec);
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
      componentById_.Add(other.componentById_);
      blocksById_.Add(other.blocksById_);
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
          // Each occurrence of tag 10 carries one entry; when the same key appears twice in the
          // input, the later entry replaces the earlier one, as the protobuf format prescribes for
          // maps.
          case 10: {
            componentById_.AddEntriesFrom(input, _map_componentById_codec);
            break;
          }
          case 18: {
            blocksById_.AddEntriesFrom(input, _map_blocksById_codec);
            break;
          }
        }
      }
    }

    private static readonly pb::MessageParser<MetaModel> _parser = new pb::MessageParser<MetaModel>(() => new MetaModel());
    /// <summary>
    /// Entry layout: the key is field 1 as a varint (tag 8), and the value is field 2 as a message
    /// (tag 18) parsed with Component's parser. The whole entry is framed under tag 10, the map's
    /// own field 1.
    /// </summary>
    private static readonly pbc::MapField<uint, global::JALDETO.Metamodel.Component.Component>.Codec _map_componentById_codec
        = new pbc::MapField<uint, global::JALDETO.Metamodel.Component.Component>.Codec(pb::FieldCodec.ForUInt32(8), pb::FieldCodec.ForMessage(18, global::JALDETO.Metamodel.Component.Component.Parser), 10);
    /// <summary>
    /// Same layout for blocks, differing only in the outer tag 18 for field 2 and in the Block
    /// parser used for values.
    /// </summary>
    private static readonly pbc::MapField<uint, global::JALDETO.Metamodel.Component.Block>.Codec _map_blocksById_codec
        = new pbc::MapField<uint, global::JALDETO.Metamodel.Component.Block>.Codec(pb::FieldCodec.ForUInt32(8), pb::FieldCodec.ForMessage(18, global::JALDETO.Metamodel.Component.Block.Parser), 18);
  }

}

#endregion Designer generated code
