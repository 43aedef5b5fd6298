using System;
using System.Globalization;
using System.Linq;

namespace Eco.Persistence.Default
{
  public static class MappingUtils
  {
    /// <summary>
    /// Two nulls are equal; two arrays are equal when their bytes are.
    /// </summary>
    public static bool ByteArraysAreEqual(object value1, object value2)
    {
      if (value1 == null || value2 == null)
        return value1 == value2;
      return ((byte[])value1).SequenceEqual((byte[])value2);
    }

    /// <summary>
    /// Invariant culture; null or empty text gives null.
    /// </summary>
    public static object ConvertStringToInt64(string value)
    {
      if (String.IsNullOrEmpty(value))
        return null;
      return Int64.Parse(value, CultureInfo.InvariantCulture);
    }

    public static object ConvertStringToSingle(string value)
    {
      if (String.IsNullOrEmpty(value))
        return null;
      return Single.Parse(value, CultureInfo.InvariantCulture);
    }
  }
}
