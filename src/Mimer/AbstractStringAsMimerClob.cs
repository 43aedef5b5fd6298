/*
 * Base for mapping strings to a Mimer CLOB column. The type is CLOB whatever the length, the
 * modeled default passes through, and string input is bound by the subclass's ValueToParameter.
 * Reading is left to the subclass.
 */
using System.Data;

using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;
using Eco.Persistence.Model;
using Eco.Persistence.Configuration;
using Mimer.Data.Client;

namespace Eco.Persistence.Mimer
{
  public abstract class AbstractStringAsMimerClob: AbstractSingleColumnAttribute
  {

    public string ColumnType(int length)
    {
      return "CLOB";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public abstract void ValueToParameter(object value, IDataParameter parameter);

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // A string is already the mapped value type, so it is bound with no conversion.
      this.ValueToParameter(value, parameter);
    }

  }

}
