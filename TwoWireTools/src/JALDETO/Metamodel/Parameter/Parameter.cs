/*
 * Holds one parameter record of a metamodel as a Protocol Buffers message and converts it to and
 * from the binary wire format. Plain numeric, enum and string fields sit beside a repeated list of
 * unsigned numbers and a oneof slot that carries at most one of three nested messages, tracked by
 * a case value that every accessor, writer and reader consults. WriteTo and CalculateSize walk the
 * same fields under the same non-default checks, so the size reported matches the bytes written.
 * The stream MergeFrom dispatches on tags to rebuild that state, keeping unrecognised tags in an
 * unknown-field set that is cloned, merged, compared, hashed and rewritten with the rest. Copying,
 * merging, hashing and writing treat zero numbers and empty strings as absent.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace JALDETO.Metamodel.Parameter
{
	/// <summary>
	/// Implements the library's generic message interface, so parsing, merging, sizing and writing
	/// go through Parser, MergeFrom, CalculateSize and WriteTo rather than through custom code.
	/// </summary>
	public sealed class Parameter : pb::IMessage<Parameter> {
		/// <summary>
		/// Each parse starts from a fresh empty instance produced by this factory and merges the
		/// input into it, so parsed fields begin at their defaults.
		/// </summary>
		private static readonly pb::MessageParser<Parameter> _parser = new pb::MessageParser<Parameter>(() => new Parameter());
		/// <summary>
		/// Stays null until an unrecognised tag is read or merged in; every use either checks for
		/// null or goes through the static UnknownFieldSet helpers.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public static pb::MessageParser<Parameter> Parser { get { return _parser; } }

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public static pbr::MessageDescriptor Descriptor {
			// Picks the message type at position 4 of the descriptor list held by
			// ParameterReflection; this index has to stay in step with the order of messages in
			// that descriptor.
			get { return ParameterReflection.Descriptor.MessageTypes[4]; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		pbr::MessageDescriptor pb::IMessage.Descriptor {
			get { return Descriptor; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public Parameter() {
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public Parameter(Parameter other) : this() {
			// Strings are immutable and can be shared; the repeated list and the active nested
			// message are cloned below so the copy can be changed without touching the original.
			id_ = other.id_;
			blockId_ = other.blockId_;
			label_ = other.label_;
			labelSourceDef_ = other.labelSourceDef_;
			labelSourceShort_ = other.labelSourceShort_;
			labelSourceFull_ = other.labelSourceFull_;
			description_ = other.description_;
			unit_ = other.unit_;
			gdcObjectNumber_ = other.gdcObjectNumber_.Clone();
			accessLevel_ = other.accessLevel_;
			dataType_ = other.dataType_;
			checkType_ = other.checkType_;
			checkTypeSil_ = other.checkTypeSil_;
			silClass_ = other.silClass_;
			arrayLength_ = other.arrayLength_;
			defaultValueRaw_ = other.defaultValueRaw_;
			defaultValueSilRaw_ = other.defaultValueSilRaw_;
			defaultValueC_ = other.defaultValueC_;
			defaultValueSilC_ = other.defaultValueSilC_;
			defaultValueNum_ = other.defaultValueNum_;
			defaultValueSilNum_ = other.defaultValueSilNum_;
			parentType_ = other.parentType_;
			labelParentType_ = other.labelParentType_;
			parentArrayLength_ = other.parentArrayLength_;
			checkCluster_ = other.checkCluster_;
			checkClusterSil_ = other.checkClusterSil_;
			deriveCluster_ = other.deriveCluster_;
			deriveClusterSil_ = other.deriveClusterSil_;
			// Only the currently active oneof member is cloned; when the source case is None the
			// copy keeps an empty slot.
			switch (other.ParameterOneofCase) {
				case ParameterOneofOneofCase.ParameterScalar:
					ParameterScalar = other.ParameterScalar.Clone();
					break;
				case ParameterOneofOneofCase.ParameterEnum:
					ParameterEnum = other.ParameterEnum.Clone();
					break;
				case ParameterOneofOneofCase.ParameterStruct:
					ParameterStruct = other.ParameterStruct.Clone();
					break;
			}

			// Unknown fields are copied as well, so writing the copy reproduces tags this class
			// does not recognise.
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public Parameter Clone() {
			return new Parameter(this);
		}

		/// <summary>
		/// Each field number also fixes the wire tag, computed as number times 8 plus the wire
		/// type; field 1 as a length-delimited message gives 1*8+2 = 10, the tag used in WriteTo
		/// and MergeFrom.
		/// </summary>
		public const int ParameterScalarFieldNumber = 1;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public ParameterScalar ParameterScalar {
			get {
				// Returns null instead of failing on a cast when a different member of the oneof
				// is active.
				return parameterOneofCase_ == ParameterOneofOneofCase.ParameterScalar ? (ParameterScalar) parameterOneof_ : null;
			}
			set {
				// Any assignment replaces whatever member was active; assigning null clears the
				// whole oneof to None, even if another member was set.
				parameterOneof_ = value;
				parameterOneofCase_ = value == null ? ParameterOneofOneofCase.None : ParameterOneofOneofCase.ParameterScalar;
			}
		}

		public const int ParameterEnumFieldNumber = 2;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public ParameterEnum ParameterEnum {
			get {
				return parameterOneofCase_ == ParameterOneofOneofCase.ParameterEnum ? (ParameterEnum) parameterOneof_ : null;
			}
			set {
				parameterOneof_ = value;
				parameterOneofCase_ = value == null ? ParameterOneofOneofCase.None : ParameterOneofOneofCase.ParameterEnum;
			}
		}

		public const int ParameterStructFieldNumber = 3;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public ParameterStruct ParameterStruct {
			get {
				return parameterOneofCase_ == ParameterOneofOneofCase.ParameterStruct ? (ParameterStruct) parameterOneof_ : null;
			}
			set {
				parameterOneof_ = value;
				parameterOneofCase_ = value == null ? ParameterOneofOneofCase.None : ParameterOneofOneofCase.ParameterStruct;
			}
		}

		/// <summary>
		/// Field number 4 as a varint gives tag 4*8+0 = 32.
		/// </summary>
		public const int IdFieldNumber = 4;
		private uint id_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public uint Id {
			get { return id_; }
			set {
				id_ = value;
			}
		}

		public const int BlockIdFieldNumber = 5;
		private uint blockId_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public uint BlockId {
			get { return blockId_; }
			set {
				blockId_ = value;
			}
		}

		public const int LabelFieldNumber = 6;
		private string label_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string Label {
			get { return label_; }
			set {
				// CheckNotNull throws ArgumentNullException on null, which keeps every string
				// field non-null so the Length checks elsewhere never dereference null.
				label_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int LabelSourceDefFieldNumber = 7;
		private string labelSourceDef_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string LabelSourceDef {
			get { return labelSourceDef_; }
			set {
				labelSourceDef_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int LabelSourceShortFieldNumber = 8;
		private string labelSourceShort_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string LabelSourceShort {
			get { return labelSourceShort_; }
			set {
				labelSourceShort_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int LabelSourceFullFieldNumber = 9;
		private string labelSourceFull_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string LabelSourceFull {
			get { return labelSourceFull_; }
			set {
				labelSourceFull_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DescriptionFieldNumber = 10;
		private string description_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string Description {
			get { return description_; }
			set {
				description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int UnitFieldNumber = 11;
		private string unit_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string Unit {
			get { return unit_; }
			set {
				unit_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int GdcObjectNumberFieldNumber = 12;
		/// <summary>
		/// Tag 98 is field 12 with the length-delimited wire type (12*8+2), so the list is written
		/// packed: one tag, a byte length, then all values as varints.
		/// </summary>
		private static readonly pb::FieldCodec<uint> _repeated_gdcObjectNumber_codec
				= pb::FieldCodec.ForUInt32(98);
		/// <summary>
		/// Readonly with no setter; callers change the contents in place, and merging appends to it
		/// rather than replacing it.
		/// </summary>
		private readonly pbc::RepeatedField<uint> gdcObjectNumber_ = new pbc::RepeatedField<uint>();
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public pbc::RepeatedField<uint> GdcObjectNumber {
			get { return gdcObjectNumber_; }
		}

		public const int AccessLevelFieldNumber = 13;
		private global::JALDETO.Metamodel.Enum.AccessLevel accessLevel_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public global::JALDETO.Metamodel.Enum.AccessLevel AccessLevel {
			get { return accessLevel_; }
			set {
				accessLevel_ = value;
			}
		}

		public const int DataTypeFieldNumber = 14;
		private global::JALDETO.Metamodel.Enum.DataType dataType_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public global::JALDETO.Metamodel.Enum.DataType DataType {
			get { return dataType_; }
			set {
				dataType_ = value;
			}
		}

		/// <summary>
		/// Declared before ArrayLength but numbered 16; numbers from 16 up need a two-byte tag,
		/// which is why the sizes below add 2 for them.
		/// </summary>
		public const int CheckTypeFieldNumber = 16;
		private global::JALDETO.Metamodel.Enum.CheckType checkType_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public global::JALDETO.Metamodel.Enum.CheckType CheckType {
			get { return checkType_; }
			set {
				checkType_ = value;
			}
		}

		public const int CheckTypeSilFieldNumber = 17;
		private global::JALDETO.Metamodel.Enum.CheckType checkTypeSil_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public global::JALDETO.Metamodel.Enum.CheckType CheckTypeSil {
			get { return checkTypeSil_; }
			set {
				checkTypeSil_ = value;
			}
		}

		public const int SilClassFieldNumber = 18;
		private global::JALDETO.Metamodel.Enum.SilClass silClass_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public global::JALDETO.Metamodel.Enum.SilClass SilClass {
			get { return silClass_; }
			set {
				silClass_ = value;
			}
		}

		/// <summary>
		/// Field 15 is the last number whose tag fits in one byte (15*8+0 = 120), so it is written
		/// before CheckType even though it is declared after it.
		/// </summary>
		public const int ArrayLengthFieldNumber = 15;
		private uint arrayLength_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public uint ArrayLength {
			get { return arrayLength_; }
			set {
				arrayLength_ = value;
			}
		}

		public const int DefaultValueRawFieldNumber = 19;
		private string defaultValueRaw_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DefaultValueRaw {
			get { return defaultValueRaw_; }
			set {
				defaultValueRaw_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DefaultValueSilRawFieldNumber = 20;
		private string defaultValueSilRaw_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DefaultValueSilRaw {
			get { return defaultValueSilRaw_; }
			set {
				defaultValueSilRaw_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DefaultValueCFieldNumber = 21;
		private string defaultValueC_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DefaultValueC {
			get { return defaultValueC_; }
			set {
				defaultValueC_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DefaultValueSilCFieldNumber = 22;
		private string defaultValueSilC_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DefaultValueSilC {
			get { return defaultValueSilC_; }
			set {
				defaultValueSilC_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DefaultValueNumFieldNumber = 23;
		private string defaultValueNum_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DefaultValueNum {
			get { return defaultValueNum_; }
			set {
				defaultValueNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DefaultValueSilNumFieldNumber = 24;
		private string defaultValueSilNum_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DefaultValueSilNum {
			get { return defaultValueSilNum_; }
			set {
				defaultValueSilNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int ParentTypeFieldNumber = 25;
		private string parentType_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string ParentType {
			get { return parentType_; }
			set {
				parentType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int LabelParentTypeFieldNumber = 26;
		private string labelParentType_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string LabelParentType {
			get { return labelParentType_; }
			set {
				labelParentType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int ParentArrayLengthFieldNumber = 27;
		private uint parentArrayLength_;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public uint ParentArrayLength {
			get { return parentArrayLength_; }
			set {
				parentArrayLength_ = value;
			}
		}

		public const int CheckClusterFieldNumber = 28;
		private string checkCluster_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string CheckCluster {
			get { return checkCluster_; }
			set {
				checkCluster_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int CheckClusterSilFieldNumber = 29;
		private string checkClusterSil_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string CheckClusterSil {
			get { return checkClusterSil_; }
			set {
				checkClusterSil_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DeriveClusterFieldNumber = 30;
		private string deriveCluster_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DeriveCluster {
			get { return deriveCluster_; }
			set {
				deriveCluster_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int DeriveClusterSilFieldNumber = 31;
		private string deriveClusterSil_ = "";
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public string DeriveClusterSil {
			get { return deriveClusterSil_; }
			set {
				deriveClusterSil_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		/// <summary>
		/// Shared storage for the three oneof members; its real type is known only through
		/// parameterOneofCase_, so the two fields must always be updated together.
		/// </summary>
		private object parameterOneof_;
		/// <summary>
		/// Numeric values of the cases equal the field numbers of the matching members, and the
		/// value of the case is also mixed into GetHashCode.
		/// </summary>
		public enum ParameterOneofOneofCase {
			None = 0,
			ParameterScalar = 1,
			ParameterEnum = 2,
			ParameterStruct = 3,
		}
		private ParameterOneofOneofCase parameterOneofCase_ = ParameterOneofOneofCase.None;
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public ParameterOneofOneofCase ParameterOneofCase {
			get { return parameterOneofCase_; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public void ClearParameterOneof() {
			parameterOneofCase_ = ParameterOneofOneofCase.None;
			parameterOneof_ = null;
		}
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public override bool Equals(object other) {
			// The as-cast yields null for any object that is not a Parameter, and the typed
			// overload then returns false.
			return Equals(other as Parameter);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public bool Equals(Parameter other) {
			if (ReferenceEquals(other, null)) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			// Each getter returns null unless its member is active, so these three checks compare
			// only the active member; object.Equals treats two nulls as equal.
			if (!object.Equals(ParameterScalar, other.ParameterScalar)) return false;
			if (!object.Equals(ParameterEnum, other.ParameterEnum)) return false;
			if (!object.Equals(ParameterStruct, other.ParameterStruct)) return false;
			if (Id != other.Id) return false;
			if (BlockId != other.BlockId) return false;
			if (Label != other.Label) return false;
			if (LabelSourceDef != other.LabelSourceDef) return false;
			if (LabelSourceShort != other.LabelSourceShort) return false;
			if (LabelSourceFull != other.LabelSourceFull) return false;
			if (Description != other.Description) return false;
			if (Unit != other.Unit) return false;
			// The repeated list is compared element by element in order, so [1,2] and [2,1] are
			// unequal.
			if(!gdcObjectNumber_.Equals(other.gdcObjectNumber_)) return false;
			if (AccessLevel != other.AccessLevel) return false;
			if (DataType != other.DataType) return false;
			if (CheckType != other.CheckType) return false;
			if (CheckTypeSil != other.CheckTypeSil) return false;
			if (SilClass != other.SilClass) return false;
			if (ArrayLength != other.ArrayLength) return false;
			if (DefaultValueRaw != other.DefaultValueRaw) return false;
			if (DefaultValueSilRaw != other.DefaultValueSilRaw) return false;
			if (DefaultValueC != other.DefaultValueC) return false;
			if (DefaultValueSilC != other.DefaultValueSilC) return false;
			if (DefaultValueNum != other.DefaultValueNum) return false;
			if (DefaultValueSilNum != other.DefaultValueSilNum) return false;
			if (ParentType != other.ParentType) return false;
			if (LabelParentType != other.LabelParentType) return false;
			if (ParentArrayLength != other.ParentArrayLength) return false;
			if (CheckCluster != other.CheckCluster) return false;
			if (CheckClusterSil != other.CheckClusterSil) return false;
			if (DeriveCluster != other.DeriveCluster) return false;
			if (DeriveClusterSil != other.DeriveClusterSil) return false;
			// Compared explicitly because two empty oneofs and two oneofs whose members all
			// compare equal as null must still agree on the case.
			if (ParameterOneofCase != other.ParameterOneofCase) return false;
			// The static object.Equals returns true when both sets are null and otherwise defers
			// to the set's own comparison.
			return Equals(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public override int GetHashCode() {
			// Fields holding their default value are skipped, so an unset field and one set to
			// zero or "" contribute the same (nothing) to the hash, matching the default-as-absent
			// rule used elsewhere.
			int hash = 1;
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterScalar) hash ^= ParameterScalar.GetHashCode();
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterEnum) hash ^= ParameterEnum.GetHashCode();
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterStruct) hash ^= ParameterStruct.GetHashCode();
			if (Id != 0) hash ^= Id.GetHashCode();
			if (BlockId != 0) hash ^= BlockId.GetHashCode();
			if (Label.Length != 0) hash ^= Label.GetHashCode();
			if (LabelSourceDef.Length != 0) hash ^= LabelSourceDef.GetHashCode();
			if (LabelSourceShort.Length != 0) hash ^= LabelSourceShort.GetHashCode();
			if (LabelSourceFull.Length != 0) hash ^= LabelSourceFull.GetHashCode();
			if (Description.Length != 0) hash ^= Description.GetHashCode();
			if (Unit.Length != 0) hash ^= Unit.GetHashCode();
			// The list is always mixed in, empty or not, since its hash reflects its contents.
			hash ^= gdcObjectNumber_.GetHashCode();
			if (AccessLevel != 0) hash ^= AccessLevel.GetHashCode();
			if (DataType != 0) hash ^= DataType.GetHashCode();
			if (CheckType != 0) hash ^= CheckType.GetHashCode();
			if (CheckTypeSil != 0) hash ^= CheckTypeSil.GetHashCode();
			if (SilClass != 0) hash ^= SilClass.GetHashCode();
			if (ArrayLength != 0) hash ^= ArrayLength.GetHashCode();
			if (DefaultValueRaw.Length != 0) hash ^= DefaultValueRaw.GetHashCode();
			if (DefaultValueSilRaw.Length != 0) hash ^= DefaultValueSilRaw.GetHashCode();
			if (DefaultValueC.Length != 0) hash ^= DefaultValueC.GetHashCode();
			if (DefaultValueSilC.Length != 0) hash ^= DefaultValueSilC.GetHashCode();
			if (DefaultValueNum.Length != 0) hash ^= DefaultValueNum.GetHashCode();
			if (DefaultValueSilNum.Length != 0) hash ^= DefaultValueSilNum.GetHashCode();
			if (ParentType.Length != 0) hash ^= ParentType.GetHashCode();
			if (LabelParentType.Length != 0) hash ^= LabelParentType.GetHashCode();
			if (ParentArrayLength != 0) hash ^= ParentArrayLength.GetHashCode();
			if (CheckCluster.Length != 0) hash ^= CheckCluster.GetHashCode();
			if (CheckClusterSil.Length != 0) hash ^= CheckClusterSil.GetHashCode();
			if (DeriveCluster.Length != 0) hash ^= DeriveCluster.GetHashCode();
			if (DeriveClusterSil.Length != 0) hash ^= DeriveClusterSil.GetHashCode();
			// Adds the case number so that messages differing only in which oneof member is set
			// tend to hash differently.
			hash ^= (int) parameterOneofCase_;
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public override string ToString() {
			// Produces JSON text meant for logging and debugging, not for round-tripping.
			return pb::JsonFormatter.ToDiagnosticString(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public void WriteTo(pb::CodedOutputStream output) {
			// Fields are written in field-number order and only when non-default, so a message
			// with every field at its default and no unknown fields writes zero bytes.
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterScalar) {
				// 10 is field 1 with wire type 2 (1*8+2); the nested message follows with its own
				// length prefix.
				output.WriteRawTag(10);
				output.WriteMessage(ParameterScalar);
			}
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterEnum) {
				output.WriteRawTag(18);
				output.WriteMessage(ParameterEnum);
			}
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterStruct) {
				output.WriteRawTag(26);
				output.WriteMessage(ParameterStruct);
			}
			if (Id != 0) {
				// 32 is field 4 with the varint wire type (4*8+0).
				output.WriteRawTag(32);
				output.WriteUInt32(Id);
			}
			if (BlockId != 0) {
				output.WriteRawTag(40);
				output.WriteUInt32(BlockId);
			}
			if (Label.Length != 0) {
				output.WriteRawTag(50);
				output.WriteString(Label);
			}
			if (LabelSourceDef.Length != 0) {
				output.WriteRawTag(58);
				output.WriteString(LabelSourceDef);
			}
			if (LabelSourceShort.Length != 0) {
				output.WriteRawTag(66);
				output.WriteString(LabelSourceShort);
			}
			if (LabelSourceFull.Length != 0) {
				output.WriteRawTag(74);
				output.WriteString(LabelSourceFull);
			}
			if (Description.Length != 0) {
				output.WriteRawTag(82);
				output.WriteString(Description);
			}
			if (Unit.Length != 0) {
				output.WriteRawTag(90);
				output.WriteString(Unit);
			}
			// The list writes its own packed tag and length, and writes nothing at all when it is
			// empty.
			gdcObjectNumber_.WriteTo(output, _repeated_gdcObjectNumber_codec);
			if (AccessLevel != 0) {
				output.WriteRawTag(104);
				output.WriteEnum((int) AccessLevel);
			}
			if (DataType != 0) {
				output.WriteRawTag(112);
				output.WriteEnum((int) DataType);
			}
			if (ArrayLength != 0) {
				// Field 15 sits here, in number order, between DataType (14) and CheckType (16).
				output.WriteRawTag(120);
				output.WriteUInt32(ArrayLength);
			}
			if (CheckType != 0) {
				// Field 16 as a varint is 16*8+0 = 128, which as a varint takes two bytes: 128
				// then 1.
				output.WriteRawTag(128, 1);
				output.WriteEnum((int) CheckType);
			}
			if (CheckTypeSil != 0) {
				output.WriteRawTag(136, 1);
				output.WriteEnum((int) CheckTypeSil);
			}
			if (SilClass != 0) {
				output.WriteRawTag(144, 1);
				output.WriteEnum((int) SilClass);
			}
			if (DefaultValueRaw.Length != 0) {
				// Field 19 string: 19*8+2 = 154, again a two-byte tag with the second byte 1.
				output.WriteRawTag(154, 1);
				output.WriteString(DefaultValueRaw);
			}
			if (DefaultValueSilRaw.Length != 0) {
				output.WriteRawTag(162, 1);
				output.WriteString(DefaultValueSilRaw);
			}
			if (DefaultValueC.Length != 0) {
				output.WriteRawTag(170, 1);
				output.WriteString(DefaultValueC);
			}
			if (DefaultValueSilC.Length != 0) {
				output.WriteRawTag(178, 1);
				output.WriteString(DefaultValueSilC);
			}
			if (DefaultValueNum.Length != 0) {
				output.WriteRawTag(186, 1);
				output.WriteString(DefaultValueNum);
			}
			if (DefaultValueSilNum.Length != 0) {
				output.WriteRawTag(194, 1);
				output.WriteString(DefaultValueSilNum);
			}
			if (ParentType.Length != 0) {
				output.WriteRawTag(202, 1);
				output.WriteString(ParentType);
			}
			if (LabelParentType.Length != 0) {
				output.WriteRawTag(210, 1);
				output.WriteString(LabelParentType);
			}
			if (ParentArrayLength != 0) {
				// Field 27 varint: 27*8+0 = 216, two bytes.
				output.WriteRawTag(216, 1);
				output.WriteUInt32(ParentArrayLength);
			}
			if (CheckCluster.Length != 0) {
				output.WriteRawTag(226, 1);
				output.WriteString(CheckCluster);
			}
			if (CheckClusterSil.Length != 0) {
				output.WriteRawTag(234, 1);
				output.WriteString(CheckClusterSil);
			}
			if (DeriveCluster.Length != 0) {
				output.WriteRawTag(242, 1);
				output.WriteString(DeriveCluster);
			}
			if (DeriveClusterSil.Length != 0) {
				output.WriteRawTag(250, 1);
				output.WriteString(DeriveClusterSil);
			}
			if (_unknownFields != null) {
				// Unrecognised fields read earlier are re-emitted after all known ones, so a
				// parse-then-write round trip keeps them.
				_unknownFields.WriteTo(output);
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public int CalculateSize() {
			// Must agree exactly with what WriteTo emits, since ComputeMessageSize relies on it to
			// produce length prefixes when this message is nested in another.
			int size = 0;
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterScalar) {
				// One byte for the tag plus the nested message's length prefix and body, both
				// counted by ComputeMessageSize.
				size += 1 + pb::CodedOutputStream.ComputeMessageSize(ParameterScalar);
			}
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterEnum) {
				size += 1 + pb::CodedOutputStream.ComputeMessageSize(ParameterEnum);
			}
			if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterStruct) {
				size += 1 + pb::CodedOutputStream.ComputeMessageSize(ParameterStruct);
			}
			if (Id != 0) {
				size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Id);
			}
			if (BlockId != 0) {
				size += 1 + pb::CodedOutputStream.ComputeUInt32Size(BlockId);
			}
			if (Label.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Label);
			}
			if (LabelSourceDef.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(LabelSourceDef);
			}
			if (LabelSourceShort.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(LabelSourceShort);
			}
			if (LabelSourceFull.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(LabelSourceFull);
			}
			if (Description.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
			}
			if (Unit.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Unit);
			}
			// The codec adds the tag, the packed length and every value, and nothing when the list
			// is empty.
			size += gdcObjectNumber_.CalculateSize(_repeated_gdcObjectNumber_codec);
			if (AccessLevel != 0) {
				size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AccessLevel);
			}
			if (DataType != 0) {
				size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DataType);
			}
			if (CheckType != 0) {
				// Two bytes of tag here because field numbers 16 and above do not fit in one tag
				// byte.
				size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) CheckType);
			}
			if (CheckTypeSil != 0) {
				size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) CheckTypeSil);
			}
			if (SilClass != 0) {
				size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) SilClass);
			}
			if (ArrayLength != 0) {
				// One tag byte, since field 15 still fits; the position in this sum differs from
				// WriteTo but addition makes the order irrelevant.
				size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ArrayLength);
			}
			if (DefaultValueRaw.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DefaultValueRaw);
			}
			if (DefaultValueSilRaw.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DefaultValueSilRaw);
			}
			if (DefaultValueC.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DefaultValueC);
			}
			if (DefaultValueSilC.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DefaultValueSilC);
			}
			if (DefaultValueNum.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DefaultValueNum);
			}
			if (DefaultValueSilNum.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DefaultValueSilNum);
			}
			if (ParentType.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(ParentType);
			}
			if (LabelParentType.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(LabelParentType);
			}
			if (ParentArrayLength != 0) {
				// A value of 300, for example, needs a two-byte varint, so this field would add 2
				// + 2 = 4 bytes.
				size += 2 + pb::CodedOutputStream.ComputeUInt32Size(ParentArrayLength);
			}
			if (CheckCluster.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(CheckCluster);
			}
			if (CheckClusterSil.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(CheckClusterSil);
			}
			if (DeriveCluster.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DeriveCluster);
			}
			if (DeriveClusterSil.Length != 0) {
				size += 2 + pb::CodedOutputStream.ComputeStringSize(DeriveClusterSil);
			}
			if (_unknownFields != null) {
				// Unknown fields count toward the size exactly as WriteTo emits them.
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public void MergeFrom(Parameter other) {
			// Merging from null leaves this instance unchanged.
			if (other == null) {
				return;
			}
			// Only non-default values overwrite, so merging can never reset a field to zero or "";
			// if this.Id is 7 and other.Id is 0, Id stays 7.
			if (other.Id != 0) {
				Id = other.Id;
			}
			if (other.BlockId != 0) {
				BlockId = other.BlockId;
			}
			if (other.Label.Length != 0) {
				Label = other.Label;
			}
			if (other.LabelSourceDef.Length != 0) {
				LabelSourceDef = other.LabelSourceDef;
			}
			if (other.LabelSourceShort.Length != 0) {
				LabelSourceShort = other.LabelSourceShort;
			}
			if (other.LabelSourceFull.Length != 0) {
				LabelSourceFull = other.LabelSourceFull;
			}
			if (other.Description.Length != 0) {
				Description = other.Description;
			}
			if (other.Unit.Length != 0) {
				Unit = other.Unit;
			}
			// Appends rather than replaces: merging [3] into [1,2] yields [1,2,3].
			gdcObjectNumber_.Add(other.gdcObjectNumber_);
			if (other.AccessLevel != 0) {
				AccessLevel = other.AccessLevel;
			}
			if (other.DataType != 0) {
				DataType = other.DataType;
			}
			if (other.CheckType != 0) {
				CheckType = other.CheckType;
			}
			if (other.CheckTypeSil != 0) {
				CheckTypeSil = other.CheckTypeSil;
			}
			if (other.SilClass != 0) {
				SilClass = other.SilClass;
			}
			if (other.ArrayLength != 0) {
				ArrayLength = other.ArrayLength;
			}
			if (other.DefaultValueRaw.Length != 0) {
				DefaultValueRaw = other.DefaultValueRaw;
			}
			if (other.DefaultValueSilRaw.Length != 0) {
				DefaultValueSilRaw = other.DefaultValueSilRaw;
			}
			if (other.DefaultValueC.Length != 0) {
				DefaultValueC = other.DefaultValueC;
			}
			if (other.DefaultValueSilC.Length != 0) {
				DefaultValueSilC = other.DefaultValueSilC;
			}
			if (other.DefaultValueNum.Length != 0) {
				DefaultValueNum = other.DefaultValueNum;
			}
			if (other.DefaultValueSilNum.Length != 0) {
				DefaultValueSilNum = other.DefaultValueSilNum;
			}
			if (other.ParentType.Length != 0) {
				ParentType = other.ParentType;
			}
			if (other.LabelParentType.Length != 0) {
				LabelParentType = other.LabelParentType;
			}
			if (other.ParentArrayLength != 0) {
				ParentArrayLength = other.ParentArrayLength;
			}
			if (other.CheckCluster.Length != 0) {
				CheckCluster = other.CheckCluster;
			}
			if (other.CheckClusterSil.Length != 0) {
				CheckClusterSil = other.CheckClusterSil;
			}
			if (other.DeriveCluster.Length != 0) {
				DeriveCluster = other.DeriveCluster;
			}
			if (other.DeriveClusterSil.Length != 0) {
				DeriveClusterSil = other.DeriveClusterSil;
			}
			// For the same case, the existing member is merged into; for a different case the
			// getter returns null, a new instance is created and set, and that replaces the
			// previously active member.
			switch (other.ParameterOneofCase) {
				case ParameterOneofOneofCase.ParameterScalar:
					if (ParameterScalar == null) {
						ParameterScalar = new global::JALDETO.Metamodel.Parameter.ParameterScalar();
					}
					ParameterScalar.MergeFrom(other.ParameterScalar);
					break;
				case ParameterOneofOneofCase.ParameterEnum:
					if (ParameterEnum == null) {
						ParameterEnum = new global::JALDETO.Metamodel.Parameter.ParameterEnum();
					}
					ParameterEnum.MergeFrom(other.ParameterEnum);
					break;
				case ParameterOneofOneofCase.ParameterStruct:
					if (ParameterStruct == null) {
						ParameterStruct = new global::JALDETO.Metamodel.Parameter.ParameterStruct();
					}
					ParameterStruct.MergeFrom(other.ParameterStruct);
					break;
			}

			// Combines the unknown fields of both messages; the result stays null if neither had
			// any.
			_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
		public void MergeFrom(pb::CodedInputStream input) {
			uint tag;
			// ReadTag returns 0 when the input is exhausted, which ends the loop; tags may appear
			// in any order and more than once.
			while ((tag = input.ReadTag()) != 0) {
			switch(tag) {
				default:
					// Unrecognised tags are kept instead of dropped, so later writes reproduce
					// them.
					_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
					break;
				case 10: {
					// When the same member is already active its content is merged into the new
					// builder first, so a repeated occurrence of field 1 merges with earlier data
					// instead of discarding it.
					global::JALDETO.Metamodel.Parameter.ParameterScalar subBuilder = new global::JALDETO.Metamodel.Parameter.ParameterScalar();
					if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterScalar) {
						subBuilder.MergeFrom(ParameterScalar);
					}
					input.ReadMessage(subBuilder);
					// Assigning through the property also sets the case, replacing any other
					// member read earlier in the stream.
					ParameterScalar = subBuilder;
					break;
				}
				case 18: {
					global::JALDETO.Metamodel.Parameter.ParameterEnum subBuilder = new global::JALDETO.Metamodel.Parameter.ParameterEnum();
					if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterEnum) {
						subBuilder.MergeFrom(ParameterEnum);
					}
					input.ReadMessage(subBuilder);
					ParameterEnum = subBuilder;
					break;
				}
				case 26: {
					global::JALDETO.Metamodel.Parameter.ParameterStruct subBuilder = new global::JALDETO.Metamodel.Parameter.ParameterStruct();
					if (parameterOneofCase_ == ParameterOneofOneofCase.ParameterStruct) {
						subBuilder.MergeFrom(ParameterStruct);
					}
					input.ReadMessage(subBuilder);
					ParameterStruct = subBuilder;
					break;
				}
				case 32: {
					// For plain fields the last occurrence in the stream wins.
					Id = input.ReadUInt32();
					break;
				}
				case 40: {
					BlockId = input.ReadUInt32();
					break;
				}
				case 50: {
					// The property setter is used, so a decoded string passes the same null check
					// as any other assignment.
					Label = input.ReadString();
					break;
				}
				case 58: {
					LabelSourceDef = input.ReadString();
					break;
				}
				case 66: {
					LabelSourceShort = input.ReadString();
					break;
				}
				case 74: {
					LabelSourceFull = input.ReadString();
					break;
				}
				case 82: {
					Description = input.ReadString();
					break;
				}
				case 90: {
					Unit = input.ReadString();
					break;
				}
				// Accepts both the packed encoding (98 = 12*8+2) and single unpacked values (96 =
				// 12*8+0); AddEntriesFrom handles each form.
				case 98:
				case 96: {
					gdcObjectNumber_.AddEntriesFrom(input, _repeated_gdcObjectNumber_codec);
					break;
				}
				case 104: {
					// The raw number is cast directly to the enum, so values without a named
					// member are still stored and written back unchanged.
					accessLevel_ = (global::JALDETO.Metamodel.Enum.AccessLevel)input.ReadEnum();
					break;
				}
				case 112: {
					dataType_ = (global::JALDETO.Metamodel.Enum.DataType)input.ReadEnum();
					break;
				}
				case 120: {
					ArrayLength = input.ReadUInt32();
					break;
				}
				// ReadTag has already decoded the two-byte varint 128,1 into the single value 128.
				case 128: {
					checkType_ = (global::JALDETO.Metamodel.Enum.CheckType)input.ReadEnum();
					break;
				}
				case 136: {
					checkTypeSil_ = (global::JALDETO.Metamodel.Enum.CheckType)input.ReadEnum();
					break;
				}
				case 144: {
					silClass_ = (global::JALDETO.Metamodel.Enum.SilClass)input.ReadEnum();
					break;
				}
				case 154: {
					// Field 19 string: 19*8+2 = 154; the remaining string and number fields follow
					// the same tag arithmetic.
					DefaultValueRaw = input.ReadString();
					break;
				}
				case 162: {
					DefaultValueSilRaw = input.ReadString();
					break;
				}
				case 170: {
					DefaultValueC = input.ReadString();
					break;
				}
				case 178: {
					DefaultValueSilC = input.ReadString();
					break;
				}
				case 186: {
					DefaultValueNum = input.ReadString();
					break;
				}
				case 194: {
					DefaultValueSilNum = input.ReadString();
					break;
				}
				case 202: {
					ParentType = input.ReadString();
					break;
				}
				case 210: {
					LabelParentType = input.ReadString();
					break;
				}
				case 216: {
					// 216 is field 27 with the varint wire type; the value is read as an unsigned
					// 32-bit number.
					ParentArrayLength = input.ReadUInt32();
					break;
				}
				case 226: {
					CheckCluster = input.ReadString();
					break;
				}
				case 234: {
					CheckClusterSil = input.ReadString();
					break;
				}
				case 242: {
					DeriveCluster = input.ReadString();
					break;
				}
				case 250: {
					// 250 is field 31 with wire type 2, the highest field number this message
					// knows; anything above falls to the default branch.
					DeriveClusterSil = input.ReadString();
					break;
				}
			}
			}
		}

	}
}
