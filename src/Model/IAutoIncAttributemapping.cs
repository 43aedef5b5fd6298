/*
 * Lets a mapping turn an existing column of a table into an auto-increment key.
 */
using Eco.Persistence.Connection;

namespace Eco.Persistence.Model
{
  public interface IAutoIncAttributemapping
  {
    void MakeColumnAutoInc(string tableName, string columnName, IDatabase database);
  }
}
