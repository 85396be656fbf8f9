/*
 * Defines a protobuf message holding eight string fields that describe a lower and an upper bound,
 * each in Num and C forms, with a Sil twin for every form. The bounds are kept only as text:
 * nothing here parses them or checks that the minimum does not exceed the maximum. WriteTo writes
 * the non-empty fields in field-number order, CalculateSize counts the same bytes, and
 * MergeFrom(CodedInputStream) reads tags until the input ends, keeping unrecognised ones in
 * _unknownFields. MergeFrom(ParameterScalar) copies only the non-empty fields of the other
 * message.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.Parameter {

  /// <summary>
  /// Metaparameter with scalar value
  /// </summary>
  public sealed class ParameterScalar : pb::IMessage<ParameterScalar> {
	/// <summary>
	/// One parser is shared by the type; each parse starts from a fresh empty message.
	/// </summary>
	private static readonly pb::MessageParser<ParameterScalar> _parser = new pb::MessageParser<ParameterScalar>(() => new ParameterScalar());
	/// <summary>
	/// Stays null until an unrecognised tag is read or merged, so later members check it for null.
	/// </summary>
	private pb::UnknownFieldSet _unknownFields;

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public static pb::MessageParser<ParameterScalar> Parser { get { return _parser; } }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public static pbr::MessageDescriptor Descriptor {
	  // Index 5 is this message's position in the file descriptor's message list.
	  get { return ParameterReflection.Descriptor.MessageTypes[5]; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	pbr::MessageDescriptor pb::IMessage.Descriptor {
	  get { return Descriptor; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public ParameterScalar() {

	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public ParameterScalar(ParameterScalar other) : this() {
	  // Strings are immutable, so copying the references is enough; only the unknown-field set
	  // needs its own clone.
	  minValueNum_ = other.minValueNum_;
	  minValueC_ = other.minValueC_;
	  minValueNumSil_ = other.minValueNumSil_;
	  minValueCSil_ = other.minValueCSil_;
	  maxValueNum_ = other.maxValueNum_;
	  maxValueC_ = other.maxValueC_;
	  maxValueNumSil_ = other.maxValueNumSil_;
	  maxValueCSil_ = other.maxValueCSil_;
	  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public ParameterScalar Clone() {
	  return new ParameterScalar(this);
	}

	/// <summary>Field number for the "minValueNum" field.</summary>
	public const int MinValueNumFieldNumber = 1;
	/// <summary>
	/// The empty string is the default and means unset, so WriteTo, CalculateSize and MergeFrom
	/// skip it.
	/// </summary>
	private string minValueNum_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MinValueNum {
	  get { return minValueNum_; }
	  set {
		// Null is rejected with an exception, as in every setter below; assign "" to clear a
		// bound.
		minValueNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "minValueC" field.</summary>
	public const int MinValueCFieldNumber = 2;
	private string minValueC_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MinValueC {
	  get { return minValueC_; }
	  set {
		minValueC_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "minValueNumSil" field.</summary>
	public const int MinValueNumSilFieldNumber = 3;
	private string minValueNumSil_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MinValueNumSil {
	  get { return minValueNumSil_; }
	  set {
		minValueNumSil_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "minValueCSil" field.</summary>
	public const int MinValueCSilFieldNumber = 4;
	private string minValueCSil_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MinValueCSil {
	  get { return minValueCSil_; }
	  set {
		minValueCSil_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "maxValueNum" field.</summary>
	public const int MaxValueNumFieldNumber = 5;
	/// <summary>
	/// The max fields 5 to 8 mirror the min fields 1 to 4 in layout and handling.
	/// </summary>
	private string maxValueNum_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MaxValueNum {
	  get { return maxValueNum_; }
	  set {
		maxValueNum_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "maxValueC" field.</summary>
	public const int MaxValueCFieldNumber = 6;
	private string maxValueC_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MaxValueC {
	  get { return maxValueC_; }
	  set {
		maxValueC_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "maxValueNumSil" field.</summary>
	public const int MaxValueNumSilFieldNumber = 7;
	private string maxValueNumSil_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MaxValueNumSil {
	  get { return maxValueNumSil_; }
	  set {
		maxValueNumSil_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	/// <summary>Field number for the "maxValueCSil" field.</summary>
	public const int MaxValueCSilFieldNumber = 8;
	private string maxValueCSil_ = "";
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public string MaxValueCSil {
	  get { return maxValueCSil_; }
	  set {
		maxValueCSil_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	  }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public override bool Equals(object other) {
	  return Equals(other as ParameterScalar);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public bool Equals(ParameterScalar other) {
	  if (ReferenceEquals(other, null)) {
		return false;
	  }
	  if (ReferenceEquals(other, this)) {
		return true;
	  }
	  // Strings are compared by ordinal value, so "5" and "5.0" count as different bounds.
	  if (MinValueNum != other.MinValueNum) return false;
	  if (MinValueC != other.MinValueC) return false;
	  if (MinValueNumSil != other.MinValueNumSil) return false;
	  if (MinValueCSil != other.MinValueCSil) return false;
	  if (MaxValueNum != other.MaxValueNum) return false;
	  if (MaxValueC != other.MaxValueC) return false;
	  if (MaxValueNumSil != other.MaxValueNumSil) return false;
	  if (MaxValueCSil != other.MaxValueCSil) return false;
	  return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public override int GetHashCode() {
	  int hash = 1;
	  // Contributions are combined with XOR, so equal non-empty values cancel out. For example,
	  // MinValueNum = MaxValueNum = "5" yields the same hash as both being empty, although Equals
	  // still tells those messages apart.
	  if (MinValueNum.Length != 0) hash ^= MinValueNum.GetHashCode();
	  if (MinValueC.Length != 0) hash ^= MinValueC.GetHashCode();
	  if (MinValueNumSil.Length != 0) hash ^= MinValueNumSil.GetHashCode();
	  if (MinValueCSil.Length != 0) hash ^= MinValueCSil.GetHashCode();
	  if (MaxValueNum.Length != 0) hash ^= MaxValueNum.GetHashCode();
	  if (MaxValueC.Length != 0) hash ^= MaxValueC.GetHashCode();
	  if (MaxValueNumSil.Length != 0) hash ^= MaxValueNumSil.GetHashCode();
	  if (MaxValueCSil.Length != 0) hash ^= MaxValueCSil.GetHashCode();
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
	  // Every tag is (field number << 3) | 2 for a length-delimited string: field 1 gives 10,
	  // field 2 gives 18, up to field 8, which gives 66.
	  if (MinValueNum.Length != 0) {
		output.WriteRawTag(10);
		output.WriteString(MinValueNum);
	  }
	  if (MinValueC.Length != 0) {
		output.WriteRawTag(18);
		output.WriteString(MinValueC);
	  }
	  if (MinValueNumSil.Length != 0) {
		output.WriteRawTag(26);
		output.WriteString(MinValueNumSil);
	  }
	  if (MinValueCSil.Length != 0) {
		output.WriteRawTag(34);
		output.WriteString(MinValueCSil);
	  }
	  if (MaxValueNum.Length != 0) {
		output.WriteRawTag(42);
		output.WriteString(MaxValueNum);
	  }
	  if (MaxValueC.Length != 0) {
		output.WriteRawTag(50);
		output.WriteString(MaxValueC);
	  }
	  if (MaxValueNumSil.Length != 0) {
		output.WriteRawTag(58);
		output.WriteString(MaxValueNumSil);
	  }
	  if (MaxValueCSil.Length != 0) {
		output.WriteRawTag(66);
		output.WriteString(MaxValueCSil);
	  }
	  // Unknown fields are written after the known ones, so a message read and then written again
	  // keeps them.
	  if (_unknownFields != null) {
		_unknownFields.WriteTo(output);
	  }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public int CalculateSize() {
	  int size = 0;
	  if (MinValueNum.Length != 0) {
		// Each tag is below 128 and so fits in 1 byte, which is added to the length prefix and the
		// UTF-8 bytes. For example, "-10" gives 1 + 1 + 3 = 5.
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MinValueNum);
	  }
	  if (MinValueC.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MinValueC);
	  }
	  if (MinValueNumSil.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MinValueNumSil);
	  }
	  if (MinValueCSil.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MinValueCSil);
	  }
	  if (MaxValueNum.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MaxValueNum);
	  }
	  if (MaxValueC.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MaxValueC);
	  }
	  if (MaxValueNumSil.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MaxValueNumSil);
	  }
	  if (MaxValueCSil.Length != 0) {
		size += 1 + pb::CodedOutputStream.ComputeStringSize(MaxValueCSil);
	  }
	  if (_unknownFields != null) {
		size += _unknownFields.CalculateSize();
	  }
	  return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public void MergeFrom(ParameterScalar other) {
	  if (other == null) {
		return;
	  }
	  // Only non-empty values from other overwrite this message, so a merge cannot clear a bound
	  // back to "".
	  if (other.MinValueNum.Length != 0) {
		MinValueNum = other.MinValueNum;
	  }
	  if (other.MinValueC.Length != 0) {
		MinValueC = other.MinValueC;
	  }
	  if (other.MinValueNumSil.Length != 0) {
		MinValueNumSil = other.MinValueNumSil;
	  }
	  if (other.MinValueCSil.Length != 0) {
		MinValueCSil = other.MinValueCSil;
	  }
	  if (other.MaxValueNum.Length != 0) {
		MaxValueNum = other.MaxValueNum;
	  }
	  if (other.MaxValueC.Length != 0) {
		MaxValueC = other.MaxValueC;
	  }
	  if (other.MaxValueNumSil.Length != 0) {
		MaxValueNumSil = other.MaxValueNumSil;
	  }
	  if (other.MaxValueCSil.Length != 0) {
		MaxValueCSil = other.MaxValueCSil;
	  }
	  // Unknown fields from other are combined with those already held here.
	  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	public void MergeFrom(pb::CodedInputStream input) {
	  uint tag;
	  // ReadTag returns 0 at the end of input. If a string tag appears more than once, the last
	  // value read replaces the earlier ones.
	  while ((tag = input.ReadTag()) != 0) {
		switch (tag) {
		  default:
			// Tags outside 10 to 66 are stored rather than discarded.
			_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
			break;
		  case 10: {
			MinValueNum = input.ReadString();
			break;
		  }
		  case 18: {
			MinValueC = input.ReadString();
			break;
		  }
		  case 26: {
			MinValueNumSil = input.ReadString();
			break;
		  }
		  case 34: {
			MinValueCSil = input.ReadString();
			break;
		  }
		  case 42: {
			MaxValueNum = input.ReadString();
			break;
		  }
		  case 50: {
			MaxValueC = input.ReadString();
			break;
		  }
		  case 58: {
			MaxValueNumSil = input.ReadString();
			break;
		  }
		  case 66: {
			MaxValueCSil = input.ReadString();
			break;
		  }
		}
	  }
	}

  }

}

#endregion Designer generated code
