/*
 * Maps byte arrays to a Mimer BLOB column. The column type is BLOB, the modeled default passes
 * through unchanged, and reading turns DBNull into null. Equality is delegated to
 * MappingUtils.ByteArraysAreEqual. A string cannot be bound, and ValueToParameter comes from the
 * sealed subclass.
 */
using System;
using System.Data;

using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;
using Eco.Persistence.Model;
using Eco.Persistence.Configuration;
using Mimer.Data.Client;

namespace Eco.Persistence.Mimer
{

  public class AbstractByteArrayAsMimerBlob: AbstractSingleColumnAttribute
  {


    /// <summary>
    /// length is ignored; every size maps to BLOB.
    /// </summary>
    public string ColumnType(int length)
    {
      return "BLOB";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      throw new InvalidOperationException("AbstractByteArrayAsMimerBlob.StringToParameter: Cannot Convert String To ByteArray");
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(byte[]));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;

    }

    public override bool IsEqual(object value, object columnValue)
    {
      // The column value goes through ColumnToValue first, so a DBNull column is compared as null.
      return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
    }

  }

}
