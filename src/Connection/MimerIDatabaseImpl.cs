/*
 * Adapts the general ADO.NET database layer to Mimer. Index and table metadata come from the
 * connection's GetSchema collections, and reads always run inside transactions. Before a command
 * runs, unused parameters are dropped and the named ones left are rewritten as positional question
 * marks. GetIndexDefsForTable fills the empty table from CreateIndexDefsTable, and AllTableNames
 * filters the TABLES collection down to user base tables.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection
{
  public sealed class MimerIDatabaseImpl : Ado2IDatabaseImpl
  {

    public MimerIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config): base(connection, config)
    {
    }

    public override DataTable GetIndexDefsForTable(string tableName)
    {
      DataTable result = Ado2IDatabaseImpl.CreateIndexDefsTable();
      // The restriction array leaves the first slot null and puts tableName in the second, so rows
      // are matched on table only. Each schema row gives one result row: COLUMN_NAME goes to
      // ColumnName and CONSTRAINT_NAME to IndexName, so an index on two columns yields two rows.
      DataTable schema = this.Connection.GetSchema("INDEXCOLUMNS", new string[] { null, tableName });
      foreach (DataRow schemaRow in schema.Rows)
      {
        DataRow resultRow = result.NewRow();
        resultRow["ColumnName"] = schemaRow["COLUMN_NAME"];
        resultRow["IndexName"] = schemaRow["CONSTRAINT_NAME"];
        result.Rows.Add(resultRow);
      }
      return result;
    }

    public override IList<string> AllTableNames(string pattern)
    {
      this.EnsureConnected();
      List<string> retVal = new List<string>();
      // Both slots start null, meaning no restriction; an empty pattern leaves slot 1 null so
      // every table is returned, any other pattern restricts by table name.
      string[] restrictions = new string[2];
      if (pattern != "")
        restrictions[1] = pattern;
      DataTable schema = this.Connection.GetSchema("TABLES", restrictions);
      foreach (DataRow schemaRow in schema.Rows)
      {
        string tableName = (string)schemaRow["TABLE_NAME"];
        string type = (string)schemaRow["TABLE_TYPE"];
        string schemaName = (string)schemaRow["TABLE_SCHEMA"];
        // Keeps a row only when its type is BASE TABLE and its schema is none of the five listed
        // system schemas, so views and catalog tables are dropped. The string casts above throw
        // InvalidCastException if any of the three columns holds DBNull.
        if((schemaName != "INFO_SCHEM" && schemaName != "FIPS_DOCUMENTATION" && schemaName != "SYSTEM" 
          && schemaName != "MIMER" && schemaName != "INFORMATION_SCHEMA") && (type == "BASE TABLE"))
          retVal.Add(tableName);
      }
      return retVal;
    }

    public override bool AlwaysReadInTransactions
    {
      get
      {
        return true;
      }
    }

    protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
    {
      // Unused parameters are removed first, so the question-mark conversion works on the trimmed
      // collection.
      base.RemoveUnusedVariables(commandText, parameters);
      return ConvertParametersToQuestionMarks(commandText, parameters);
    }

  }
}
