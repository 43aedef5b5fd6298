using System.Collections.Generic;
using System.Data;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// A database as the layer above sees it: queries, transactions and the schema.
  /// </summary>
  public interface IDatabase
  {
    IQuery GetQuery();
    void ReleaseQuery(IQuery query);
    IExecQuery GetExecQuery();
    void ReleaseExecQuery(IExecQuery query);
    void StartTransaction();
    void Commit();
    void RollBack();
    IList<string> AllTableNames(string pattern);
    DataTable GetIndexDefsForTable(string tableName);
    bool AlwaysReadInTransactions { get; }
  }
}
