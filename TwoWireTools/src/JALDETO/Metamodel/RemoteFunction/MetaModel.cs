/*
 * Defines a protobuf message that holds one map from string keys to RemoteFunction messages, with
 * the copy, equality, serialization and parsing members the Google.Protobuf runtime calls. Parsing
 * reads tags until end of input, filling the map from field 1 and keeping every other field in an
 * unknown-field set. Writing emits the map entries and then those unknown fields, so fields this
 * type does not recognize survive a parse-and-write round trip. CalculateSize mirrors WriteTo and
 * must stay in step with it.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.Metamodel.RemoteFunction
{

    public sealed class MetaModel : pb::IMessage<MetaModel> {
      private static readonly pb::MessageParser<MetaModel> _parser = new pb::MessageParser<MetaModel>(() => new MetaModel());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pb::MessageParser<MetaModel> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public static pbr::MessageDescriptor Descriptor {
        // Index 1 selects the second message type in the reflection file descriptor, so it must
        // match the declaration order there.
        get { return global::JALDETO.Metamodel.RemoteFunction.RemoteFunctionReflection.Descriptor.MessageTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public MetaModel() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public MetaModel(MetaModel other) : this() {
        // The map comes from Clone rather than being shared, so adding or removing entries on one
        // instance leaves the other's map unchanged.
        remoteFunctionsByName_ = other.remoteFunctionsByName_.Clone();
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public MetaModel Clone() {
        return new MetaModel(this);
      }

      public const int RemoteFunctionsByNameFieldNumber = 1;
      /// <summary>
      /// A tag is the field number shifted left three bits plus wire type 2 (length-delimited): the
      /// map field and the entry's key are both field 1, giving 10, and the entry's value is field
      /// 2, giving 18.
      /// </summary>
      private static readonly pbc::MapField<string, global::JALDETO.Metamodel.RemoteFunction.RemoteFunction>.Codec _map_remoteFunctionsByName_codec
          = new pbc::MapField<string, global::JALDETO.Metamodel.RemoteFunction.RemoteFunction>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForMessage(18, global::JALDETO.Metamodel.RemoteFunction.RemoteFunction.Parser), 10);
      private readonly pbc::MapField<string, global::JALDETO.Metamodel.RemoteFunction.RemoteFunction> remoteFunctionsByName_ = new pbc::MapField<string, global::JALDETO.Metamodel.RemoteFunction.RemoteFunction>();
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public pbc::MapField<string, global::JALDETO.Metamodel.RemoteFunction.RemoteFunction> RemoteFunctionsByName {
        get { return remoteFunctionsByName_; }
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
        // Both the map and the unknown fields must match for two messages to be equal.
        if (!RemoteFunctionsByName.Equals(other.RemoteFunctionsByName)) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override int GetHashCode() {
        // The hash combines the same parts Equals compares, so equal messages hash alike.
        int hash = 1;
        hash ^= RemoteFunctionsByName.GetHashCode();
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
        // The map is written before the unknown fields, and CalculateSize counts these same two
        // parts.
        remoteFunctionsByName_.WriteTo(output, _map_remoteFunctionsByName_codec);
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int CalculateSize() {
        int size = 0;
        size += remoteFunctionsByName_.CalculateSize(_map_remoteFunctionsByName_codec);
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
        // Entries from the other message are added into this map, and its unknown fields are
        // merged into this one's set.
        remoteFunctionsByName_.Add(other.remoteFunctionsByName_);
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public void MergeFrom(pb::CodedInputStream input) {
        uint tag;
        // ReadTag returns 0 at end of input, which ends the loop.
        while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
            default:
              // Any tag other than 10, including field 1 with a different wire type, is kept as an
              // unknown field rather than dropped.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
              break;
            case 10: {
              // Each tag 10 record carries one length-delimited map entry, so a whole map arrives
              // as repeated tag 10 records.
              remoteFunctionsByName_.AddEntriesFrom(input, _map_remoteFunctionsByName_codec);
              break;
            }
          }
        }
      }

    }

}
