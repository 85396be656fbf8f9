/*
 * Keeps two static registries, keyed by Struct, of delegates bound to a compiled object: one turns
 * raw bytes into text through the object's public tGetStruct(Byte[]) method, and the other returns
 * its size through i32GetSize(). The Init methods must run for a struct before GetStructString or
 * GetStructSize, which otherwise throw KeyNotFoundException; StructStringExists lets callers check
 * first. Calling Init again for the same struct replaces its delegate.
 */
using System;
using System.Collections.Generic;
using JALDETO.Metamodel.Parameter;

namespace TwoWireTools
{
  public static class DmStructExtensions
  {
    public delegate String StructStringDelegate(Byte[] abStructData);
    public delegate Int32 StructSizeDelegate();

    private static Dictionary<Struct, StructStringDelegate> structStringDelegates = new Dictionary<Struct, StructStringDelegate>();
    private static Dictionary<Struct, StructSizeDelegate> structSizeDelegates = new Dictionary<Struct, StructSizeDelegate>();

    public static void InitStructStringDelegate(this Struct struct_, object structObject)
    {
      // If the object has no public tGetStruct(Byte[]), GetMethod yields null and CreateDelegate
      // throws.
      structStringDelegates[struct_] = (StructStringDelegate)Delegate.CreateDelegate(
          typeof(StructStringDelegate), structObject, structObject.GetType().GetMethod("tGetStruct", new[] { typeof(Byte[]) }));
    }

    public static void InitStructSizeDelegate(this Struct struct_, object structObject)
    {
      structSizeDelegates[struct_] = (StructSizeDelegate)Delegate.CreateDelegate(
          typeof(StructSizeDelegate), structObject, structObject.GetType().GetMethod("i32GetSize", new Type[] { }));
    }

    public static bool StructStringExists(this Struct struct_)
    {
      return structStringDelegates.ContainsKey(struct_);
    }

    public static String GetStructString(this Struct struct_, Byte[] structData)
    {
      return structStringDelegates[struct_].Invoke(structData);
    }

    public static Int32 GetStructSize(this Struct struct_)
    {
      return structSizeDelegates[struct_].Invoke();
    }

  }
}
