/*
 * Maps Single values to a FLOAT column that is read back as Double. Values are bound with
 * DbType.Double and null is sent as DBNull. Strings are first converted by
 * MappingUtils.ConvertStringToSingle, and a Double read from the column is narrowed to Single.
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

  public sealed class SingleAsFloat: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
  {

    public Type ValueType()
    {
      return typeof(Single);
    }

    public string ColumnType(int length)
    {
      return "FLOAT";
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(Single));
      // The parameter is typed Double while the value stays the boxed Single it was given.
      parameter.DbType = DbType.Double;
      if (value == null)
          parameter.Value = DBNull.Value;
      else
          parameter.Value = value;

    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      this.ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
    }

    /// <summary>
    /// A boxed Double must be unboxed as Double before it can be narrowed, since casting it
    /// straight to Single throws InvalidCastException. Precision beyond float is lost: 0.1 read as
    /// Double comes back as 0.1f.
    /// </summary>
    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(Double));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return (Single)(Double)columnValue;
    }

  }

}
