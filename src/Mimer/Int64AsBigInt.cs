/*
 * Maps Int64 values to a BIGINT column in both directions. Values are bound with DbType.Int64, and
 * null is sent as DBNull. Strings are converted by MappingUtils.ConvertStringToInt64 and then
 * bound the same way. Reading returns the column value unchanged, or null for DBNull.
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

  public sealed class Int64AsBigInt: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {

    public Type ValueType()
    {
      return typeof(Int64);
    }

    public string ColumnType(int length)
    {
      return "BIGINT";
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Int64));
      parameter.DbType = DbType.Int64;
      if (value == null)
          parameter.Value = DBNull.Value;
      else
          parameter.Value = value;

    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // The converted value goes through ValueToParameter, so the same type check and null
      // handling apply to string input.
      this.ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(Int64));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }

  }

}
