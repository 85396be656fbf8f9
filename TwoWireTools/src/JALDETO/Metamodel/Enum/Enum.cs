#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace JALDETO.Metamodel.Enum {

  public enum CheckType {
    /// <summary>
    /// PD_ParameterProperty CheckType enumeration type:
    /// </summary>
    [pbr::OriginalName("DM_CHK_TYPE_READ_ONLY")] DmChkTypeReadOnly = 0,
    [pbr::OriginalName("DM_CHK_TYPE_NONE")] DmChkTypeNone = 1,
    [pbr::OriginalName("DM_CHK_TYPE_MINMAX")] DmChkTypeMinmax = 2,
    [pbr::OriginalName("DM_CHK_TYPE_PROCEDURE")] DmChkTypeProcedure = 3,
  }

  /// <summary>
  /// SIL Class defines Parameter-Set as SIL part
  /// </summary>
  public enum SilClass {
    [pbr::OriginalName("NONE")] None = 0,
    [pbr::OriginalName("RELEVANT")] Relevant = 1,
    [pbr::OriginalName("CRITICAL")] Critical = 2,
  }

  /// <summary>
  /// Access levels
  /// </summary>
  public enum AccessLevel {
    [pbr::OriginalName("USER")] User = 0,
    [pbr::OriginalName("OPERATOR")] Operator = 1,
    [pbr::OriginalName("EXPERT")] Expert = 2,
    [pbr::OriginalName("SERVICE")] Service = 3,
    [pbr::OriginalName("FACTORY")] Factory = 4,
  }

  /// <summary>
  /// PD_ParameterProperty BlockType enumeration type
  /// </summary>
  public enum BlockType {
    [pbr::OriginalName("GPD")] Gpd = 0,
    [pbr::OriginalName("LPD")] Lpd = 1,
    [pbr::OriginalName("GDD")] Gdd = 2,
    [pbr::OriginalName("LFD")] Lfd = 3,
  }

  public enum DataType {
    /// <summary>
    /// Signed character(s) or Byte(s)
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_S8")] DmElemTypeS8 = 0,
    /// <summary>
    /// Unsigned Byte
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_U8")] DmElemTypeU8 = 1,
    /// <summary>
    /// Signed integer (=>INT16)
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_S16")] DmElemTypeS16 = 2,
    /// <summary>
    /// Unsigned integer (=>INT16)
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_U16")] DmElemTypeU16 = 3,
    /// <summary>
    /// Signed int32 integer (=>INT32)
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_S32")] DmElemTypeS32 = 4,
    /// <summary>
    /// Unsigned int32 integer (=>INT32)
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_U32")] DmElemTypeU32 = 5,
    /// <summary>
    /// 32 Bit floating point
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_F32")] DmElemTypeF32 = 6,
    /// <summary>
    /// 64 Bit floating point
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_F64")] DmElemTypeF64 = 7,
    /// <summary>
    /// Signed enumeration 8 Bit
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_ENUM8")] DmElemTypeEnum8 = 8,
    /// <summary>
    /// Signed enumeration 16 Bit
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_ENUM16")] DmElemTypeEnum16 = 9,
    /// <summary>
    /// Signed enumeration 32 Bit
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_ENUM32")] DmElemTypeEnum32 = 10,
    /// <summary>
    /// Single character (same as S8/U8)
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_CHAR")] DmElemTypeChar = 11,
    /// <summary>
    /// 8 Bit boolean
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_BOOL")] DmElemTypeBool = 12,
    /// <summary>
    /// Array of unsigned bytes
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_ARRAY_U8")] DmElemTypeArrayU8 = 13,
    /// <summary>
    /// Array of chars
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_ARRAY_CHAR")] DmElemTypeArrayChar = 14,
    /// <summary>
    /// Structure
    /// </summary>
    [pbr::OriginalName("DM_ELEM_TYPE_STRUCT")] DmElemTypeStruct = 15,
  }

  /// <summary>
  /// NOTE - not transmitted but needed for implementation
  /// </summary>
  public enum RLogMode {
    /// <summary>
    /// Only record changes with RLogLite (default)
    /// </summary>
    [pbr::OriginalName("RLOG_MODE_DIFFERENTIAL")] Differential = 0,
    /// <summary>
    /// Record all values with RLogLite
    /// </summary>
    [pbr::OriginalName("RLOG_MODE_REPETITIVE")] Repetitive = 1,
  }

  public enum NamurRelevance {
    [pbr::OriginalName("Enable")] Enable = 0,
    [pbr::OriginalName("Disable")] Disable = 1,
  }

  public enum Configuration {
    [pbr::OriginalName("Release")] Release = 0,
    [pbr::OriginalName("Debug")] Debug = 1,
    [pbr::OriginalName("Off")] Off = 2,
  }

}

#endregion Designer generated code
