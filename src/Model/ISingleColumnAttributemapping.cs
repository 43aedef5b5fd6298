using System;
using System.Data;

using Eco.Persistence.Configuration;

namespace Eco.Persistence.Model
{
  /// <summary>
  /// Maps an attribute of one CLR type to one column: its type, its default, and the value on its
  /// way to a parameter and back from the column.
  /// </summary>
  public interface ISingleColumnAttributemapping
  {
    Type ValueType();
    string ColumnType(int length);
    string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig);
    void ValueToParameter(object value, IDataParameter parameter);
    void StringToParameter(string value, IDataParameter parameter);
    object ColumnToValue(object columnValue);
    bool IsEqual(object value, object columnValue);
  }
}
