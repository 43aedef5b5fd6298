// Stand-in for Mimer's data provider: a connection to PostgreSQL through Npgsql that answers the
// schema collections as Mimer does.
using System;
using System.Data;
using System.Data.Common;

using Npgsql;
using NpgsqlTypes;

namespace Mimer.Data.Client
{
  public class MimerConnection : DbConnection
  {
    private const string Tables = "SELECT UPPER(CASE table_schema WHEN 'pg_catalog' THEN 'SYSTEM' ELSE table_schema END) AS \"TABLE_SCHEMA\", " +
      "UPPER(table_name) AS \"TABLE_NAME\", table_type AS \"TABLE_TYPE\" FROM information_schema.tables ORDER BY 1, 2";
    private const string IndexColumns = "SELECT UPPER(CASE n.nspname WHEN 'pg_catalog' THEN 'SYSTEM' ELSE n.nspname END) AS \"TABLE_SCHEMA\", " +
      "UPPER(t.relname) AS \"TABLE_NAME\", UPPER(i.relname) AS \"CONSTRAINT_NAME\", UPPER(a.attname) AS \"COLUMN_NAME\" " +
      "FROM pg_index x CROSS JOIN unnest(x.indkey) WITH ORDINALITY AS k(num, pos) JOIN pg_class t ON t.oid = x.indrelid " +
      "JOIN pg_class i ON i.oid = x.indexrelid JOIN pg_namespace n ON n.oid = t.relnamespace " +
      "JOIN pg_attribute a ON a.attrelid = t.oid AND a.attnum = k.num ORDER BY 2, 3, k.pos";
    private readonly NpgsqlConnection connection;

    static MimerConnection()
    {
      // Mimer's TIMESTAMP has no time zone: DbType.DateTime goes as PostgreSQL's timestamp.
      AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
    }

    public MimerConnection(string connectionString)
    {
      // The string goes to Npgsql, so it names a PostgreSQL server, unlike Mimer's provider, which
      // connects to a Mimer SQL server.
      connection = new NpgsqlConnection(connectionString);
    }

    public override string ConnectionString
    {
      get { return connection.ConnectionString; }
      set { connection.ConnectionString = value; }
    }

    public override string Database
    {
      get { return connection.Database; }
    }

    public override string DataSource
    {
      get { return connection.DataSource; }
    }

    public override string ServerVersion
    {
      get { return connection.ServerVersion; }
    }

    public override ConnectionState State
    {
      get { return connection.State; }
    }

    public override void ChangeDatabase(string databaseName)
    {
      connection.ChangeDatabase(databaseName);
    }

    public override void Open()
    {
      connection.Open();
    }

    public override void Close()
    {
      connection.Close();
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      return connection.BeginTransaction(isolationLevel);
    }

    protected override DbCommand CreateDbCommand()
    {
      return new MimerCommand(connection);
    }

    /// <summary>
    /// TABLES and INDEXCOLUMNS, restricted by schema then table name (a LIKE pattern); null
    /// leaves a restriction out.
    /// </summary>
    public override DataTable GetSchema(string collectionName, string[] restrictionValues)
    {
      NpgsqlCommand command = new NpgsqlCommand(String.Format("SELECT * FROM ({0}) AS s WHERE ($1 IS NULL OR " +
        "\"TABLE_SCHEMA\" = $1) AND ($2 IS NULL OR \"TABLE_NAME\" LIKE $2)",
        collectionName == "TABLES" ? Tables : IndexColumns), connection);
      foreach (string restriction in restrictionValues)
        command.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Text, Value = (object)restriction ?? DBNull.Value });
      DataTable result = new DataTable(collectionName);
      using (command)
      using (NpgsqlDataReader reader = command.ExecuteReader())
        result.Load(reader);
      return result;
    }
  }
}
