using System;
using System.Collections.Generic;

namespace TwoWireTools
{
  /// <summary>
  /// dispose all elements of a list
  /// and clear the list
  /// </summary>
  public static class FileProviderExtensions
  {
    public static void Dispose<T>(this List<T> list) where T : IDisposable
    {
      for (int i = 0; i < list.Count; ++i)
      {
        list[i].Dispose();
      }

      list.Clear();
    }
  }
}
