/*
 * Maps strings to a Mimer CLOB column in both directions. Values are bound with DbType.String and
 * the Mimer type Clob, and null is sent as DBNull. Reading returns the string unchanged, or null
 * for DBNull.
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

  public sealed class StringAsMimerClob: AbstractStringAsMimerClob, ISingleColumnAttributemapping
  {

    public Type ValueType()
    {
      return typeof(string);
    }

    public override void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      // The Mimer type is set after DbType, so Clob is the last type assigned. The cast needs a
      // parameter from the Mimer client.
      parameter.DbType = DbType.String;
      ((MimerParameter)parameter).MimerDbType = MimerDbType.Clob;
      if (value == null)
          parameter.Value = DBNull.Value;
      else
          parameter.Value = value;
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return columnValue;
    }

  }

}
