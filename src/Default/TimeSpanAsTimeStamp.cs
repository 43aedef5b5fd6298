/*
 * Carries a TimeSpan's ticks in a DateTime so that it fits a TIMESTAMP column: ValueToParameter
 * builds the DateTime, and ColumnToValue reads the ticks back. StringToParameter parses
 * invariant-culture text and hands the result to ValueToParameter, so empty text ends as DBNull.
 */
using System;
using System.Data;
using System.Globalization;

using Eco.Persistence.Configuration;
using Eco.Persistence.Model;

namespace Eco.Persistence.Default
{
  /// <summary>
  /// Stores a TimeSpan in a TIMESTAMP column as the DateTime of the same ticks.
  /// </summary>
  public sealed class TimeSpanAsTimeStamp: AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {

    public Type ValueType()
    {
      return typeof(TimeSpan);
    }

    public string ColumnType(int length)
    {
      return "TIMESTAMP";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(TimeSpan));
      parameter.DbType = DbType.DateTime;
      // Null and DBNull both fail this check and are sent as DBNull. For example, 90 minutes is
      // 54,000,000,000 ticks, which is sent as 1 January of year 1 at 01:30.
      if (!(value is TimeSpan))
        parameter.Value = DBNull.Value;
      else
        parameter.Value = new DateTime(((TimeSpan)value).Ticks);
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      if (String.IsNullOrEmpty(value))
        this.ValueToParameter(null, parameter);
      else
        this.ValueToParameter(TimeSpan.Parse(value, CultureInfo.InvariantCulture), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(DateTime));
      if (DBNull.Value.Equals(columnValue))
        return null;
      else
        return new TimeSpan(((DateTime)columnValue).Ticks);
    }

  }
}
