/*
 * Declares an auto-increment INTEGER column read back as Int32, with DBNull read as null. Creating
 * the sequence default and refusing parameter binding come from AbstractAutoInc.
 */
using System;

using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Model;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Mimer
{
  public sealed class Int32AsAutoInc : AbstractAutoInc, IAutoIncAttributemapping, ISingleColumnAttributemapping
  {

    public Type ValueType()
    {
      return typeof(Int32);
    }

    public string ColumnType(int length)
    {
      // length is ignored; the column is always INTEGER.
      return "INTEGER";
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(Int32));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }

  }

}
