/*
 * Defines a protobuf message that pairs an enum type name with four maps between integer ids and
 * string entries: two keyed by id and two keyed by string, each pair with a Sil twin. WriteTo
 * emits the fields in field-number order, and CalculateSize must count exactly the bytes WriteTo
 * writes. MergeFrom(CodedInputStream) reads tags until the input ends and routes each tag to its
 * field; unrecognised tags go into _unknownFields so they are written back out. The copy
 * constructor clones every map, so a copy and its source do not share map storage.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.Parameter {

  /// <summary>
  /// Metaparameter holds information about enum values
  /// </summary>
  public sealed class ParameterEnum : pb::IMessage<ParameterEnum> {
	/// <summary>
	/// One parser is shared by the type; its factory creates an empty message for each parse, which
	/// MergeFrom then fills.
	/// </summary>
	private static readonly pb::MessageParser<ParameterEnum> _parser = new pb::MessageParser<ParameterEnum>(() => new ParameterEnum());
	/// <summary>
	/// Holds fields whose tags this class does not recognise; it stays null until one is read or
	/// merged, which is why later members check it for null.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public static pb::MessageParser<ParameterEnum> Parser { get { return _parser; } }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public static pbr::MessageDescriptor Descriptor {
	  // Index 6 is this message's position in the file descriptor's message list, so it moves if
	  // the messages in the schema are reordered.
	  get { return ParameterReflection.Descriptor.MessageTypes[6]; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	pbr::MessageDescriptor pb::IMessage.Descriptor {
	  get { return Descriptor; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public ParameterEnum() {

	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public ParameterEnum(ParameterEnum other) : this() {
	  enumType_ = other.enumType_;
	  // MapField.Clone copies the entries, so changing the copy's maps leaves the source
	  // untouched; the string field is immutable and can be shared.
	  enumEntriesById_ = other.enumEntriesById_.Clone();
	  enumEntriesByIdSil_ = other.enumEntriesByIdSil_.Clone();
	  enumEntriesByString_ = other.enumEntriesByString_.Clone();
	  enumEntriesByStringSil_ = other.enumEntriesByStringSil_.Clone();
	  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public ParameterEnum Clone() {
	  return new ParameterEnum(this);
	}

	/// <summary>Field number for the "enumType" field.</summary>
	public const int EnumTypeFieldNumber = 1;
	/// <summary>
	/// The empty string is the proto3 default and means unset: WriteTo, CalculateSize and MergeFrom
	/// all skip it.
	/// </summary>
	private string enumType_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string EnumType {
	  get { return enumType_; }
	  set {
		// Null is rejected with an exception; assign "" to clear the field.
		enumType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "enumEntriesById" field.</summary>
	public const int EnumEntriesByIdFieldNumber = 2;
	/// <summary>
	/// Each map entry is written as a length-delimited submessage under tag 18 (field 2, wire type
	/// 2); inside it the key uses tag 8 (field 1, varint) and the value uses tag 18 (field 2,
	/// string).
	/// </summary>
	private static readonly pbc::MapField<int, string>.Codec _map_enumEntriesById_codec
		= new pbc::MapField<int, string>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForString(18), 18);
	private readonly pbc::MapField<int, string> enumEntriesById_ = new pbc::MapField<int, string>();
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public pbc::MapField<int, string> EnumEntriesById {
	  get { return enumEntriesById_; }
	}

	/// <summary>Field number for the "enumEntriesByIdSil" field.</summary>
	public const int EnumEntriesByIdSilFieldNumber = 3;
	/// <summary>
	/// Same entry layout as the by-id map, but under outer tag 26 (field 3).
	/// </summary>
	private static readonly pbc::MapField<int, string>.Codec _map_enumEntriesByIdSil_codec
		= new pbc::MapField<int, string>.Codec(pb::FieldCodec.ForInt32(8), pb::FieldCodec.ForString(18), 26);
	private readonly pbc::MapField<int, string> enumEntriesByIdSil_ = new pbc::MapField<int, string>();
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public pbc::MapField<int, string> EnumEntriesByIdSil {
	  get { return enumEntriesByIdSil_; }
	}

	/// <summary>Field number for the "enumEntriesByString" field.</summary>
	public const int EnumEntriesByStringFieldNumber = 4;
	/// <summary>
	/// Key and value swap types here: the key is a string under tag 10 and the value an int under
	/// tag 16 (field 2, varint); the outer tag 34 is field 4.
	/// </summary>
	private static readonly pbc::MapField<string, int>.Codec _map_enumEntriesByString_codec
		= new pbc::MapField<string, int>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForInt32(16), 34);
	private readonly pbc::MapField<string, int> enumEntriesByString_ = new pbc::MapField<string, int>();
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public pbc::MapField<string, int> EnumEntriesByString {
	  get { return enumEntriesByString_; }
	}

	/// <summary>Field number for the "enumEntriesByStringSil" field.</summary>
	public const int EnumEntriesByStringSilFieldNumber = 5;
	/// <summary>
	/// Same entry layout as the by-string map, under outer tag 42 (field 5).
	/// </summary>
	private static readonly pbc::MapField<string, int>.Codec _map_enumEntriesByStringSil_codec
		= new pbc::MapField<string, int>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForInt32(16), 42);
	private readonly pbc::MapField<string, int> enumEntriesByStringSil_ = new pbc::MapField<string, int>();
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public pbc::MapField<string, int> EnumEntriesByStringSil {
	  get { return enumEntriesByStringSil_; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public override bool Equals(object other) {
	  return Equals(other as ParameterEnum);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public bool Equals(ParameterEnum other) {
	  if (ReferenceEquals(other, null)) {
		return false;
	  }
	  if (ReferenceEquals(other, this)) {
		return true;
	  }
	  if (EnumType != other.EnumType) return false;
	  // MapField.Equals compares the entries, not the map references.
	  if (!EnumEntriesById.Equals(other.EnumEntriesById)) return false;
	  if (!EnumEntriesByIdSil.Equals(other.EnumEntriesByIdSil)) return false;
	  if (!EnumEntriesByString.Equals(other.EnumEntriesByString)) return false;
	  if (!EnumEntriesByStringSil.Equals(other.EnumEntriesByStringSil)) return false;
	  // The static object.Equals treats two null unknown-field sets as equal and a null set
	  // against a non-null one as unequal.
	  return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public override int GetHashCode() {
	  int hash = 1;
	  // An empty EnumType adds nothing to the hash, in line with WriteTo, which also omits the
	  // default value.
	  if (EnumType.Length != 0) hash ^= EnumType.GetHashCode();
	  hash ^= EnumEntriesById.GetHashCode();
	  hash ^= EnumEntriesByIdSil.GetHashCode();
	  hash ^= EnumEntriesByString.GetHashCode();
	  hash ^= EnumEntriesByStringSil.GetHashCode();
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
	  if (EnumType.Length != 0) {
		output.WriteRawTag(10);
		output.WriteString(EnumType);
	  }
	  // Each map writes one tagged entry per key, and an empty map writes nothing.
	  enumEntriesById_.WriteTo(output, _map_enumEntriesById_codec);
	  enumEntriesByIdSil_.WriteTo(output, _map_enumEntriesByIdSil_codec);
	  enumEntriesByString_.WriteTo(output, _map_enumEntriesByString_codec);
	  enumEntriesByStringSil_.WriteTo(output, _map_enumEntriesByStringSil_codec);
	  if (_unknownFields != null) {
		_unknownFields.WriteTo(output);
	  }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public int CalculateSize() {
	  int size = 0;
	  if (EnumType.Length != 0) {
		// This is 1 byte for tag 10 plus the length prefix and the UTF-8 bytes. For example,
		// "Color" gives 1 + 1 + 5 = 7.
		size += 1 + pb::CodedOutputStream.ComputeStringSize(EnumType);
	  }
	  size += enumEntriesById_.CalculateSize(_map_enumEntriesById_codec);
	  size += enumEntriesByIdSil_.CalculateSize(_map_enumEntriesByIdSil_codec);
	  size += enumEntriesByString_.CalculateSize(_map_enumEntriesByString_codec);
	  size += enumEntriesByStringSil_.CalculateSize(_map_enumEntriesByStringSil_codec);
	  if (_unknownFields != null) {
		size += _unknownFields.CalculateSize();
	  }
	  return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public void MergeFrom(ParameterEnum other) {
	  if (other == null) {
		return;
	  }
	  // An empty EnumType in other does not overwrite a value already set here.
	  if (other.EnumType.Length != 0) {
		EnumType = other.EnumType;
	  }
	  // Entries from other's maps are added into this message's maps.
	  enumEntriesById_.Add(other.enumEntriesById_);
	  enumEntriesByIdSil_.Add(other.enumEntriesByIdSil_);
	  enumEntriesByString_.Add(other.enumEntriesByString_);
	  enumEntriesByStringSil_.Add(other.enumEntriesByStringSil_);
	  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public void MergeFrom(pb::CodedInputStream input) {
	  uint tag;
	  // ReadTag returns 0 at the end of input, which ends the loop. If tag 10 appears more than
	  // once, the last value wins.
	  while ((tag = input.ReadTag()) != 0) {
		switch (tag) {
		  default:
			// Unrecognised tags are kept rather than dropped, so serialising the message again
			// preserves them.
			_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
			break;
		  case 10: {
			EnumType = input.ReadString();
			break;
		  }
		  case 18: {
			// Each occurrence of tag 18 carries one entry, so repeated tags build up the map.
			enumEntriesById_.AddEntriesFrom(input, _map_enumEntriesById_codec);
			break;
		  }
		  case 26: {
			enumEntriesByIdSil_.AddEntriesFrom(input, _map_enumEntriesByIdSil_codec);
			break;
		  }
		  case 34: {
			enumEntriesByString_.AddEntriesFrom(input, _map_enumEntriesByString_codec);
			break;
		  }
		  case 42: {
			enumEntriesByStringSil_.AddEntriesFrom(input, _map_enumEntriesByStringSil_codec);
			break;
		  }
		}
	  }
	}

  }

}

#endregion Designer generated code
