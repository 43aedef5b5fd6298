/*
 * Creates a PERSON table whose column types come from mappings registered in the mapper's
 * configuration, and makes its ID column auto-increment. It then inserts two rows through named
 * parameters, reads them back and prints them, and ends by listing the tables and index columns.
 * The configuration must be initialized and the connection set before CreateIDatabase, because the
 * database and every mapping are taken from them. Each value goes out through a mapping's
 * ValueToParameter and comes back through the same mapping's ColumnToValue.
 */
using System;
using System.Data;

using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Model;
using Mimer.Data.Client;

namespace Example
{
  /// <summary>
  /// Does the host's part: stores two rows through the Mimer mappings and reads them back.
  /// </summary>
  public static class Program
  {
    /// <summary>
    /// Columns and MappingNames pair by index: mapping i gives column i its SQL type and converts
    /// that column's values.
    /// </summary>
    private static readonly string[] Columns = { "NAME", "COUNTER", "RATIO", "PICTURE", "DURATION" };
    private static readonly string[] MappingNames = { "StringAsClob", "System.Int64", "System.Single", "System.Byte[]", "System.TimeSpan" };

    public static void Main()
    {
      PersistenceMapperMimer mapper = new PersistenceMapperMimer();
      mapper.InitializeSqlDatabaseConfig();
      mapper.Connection = new MimerConnection(Environment.GetEnvironmentVariable("MIMER_CONNECTION"));
      IDatabase database = mapper.CreateIDatabase();
      ISingleColumnAttributemapping key = Mapping(mapper, "AutoInc");
      ISingleColumnAttributemapping[] mappings = new ISingleColumnAttributemapping[Columns.Length];
      // The key column is declared first; each pass of the loop then appends ", NAME type" and so
      // on, with every type asked for at length 0.
      string columns = String.Format("ID {0} NOT NULL PRIMARY KEY", key.ColumnType(0));
      for (int i = 0; i < Columns.Length; i++)
      {
        mappings[i] = Mapping(mapper, MappingNames[i]);
        columns += String.Format(", {0} {1}", Columns[i], mappings[i].ColumnType(0));
      }
      IExecQuery exec = database.GetExecQuery();
      exec.AssignSqlText(String.Format("CREATE TABLE PERSON ({0})", columns));
      exec.ExecSql();
      exec.AssignSqlText("CREATE INDEX PERSON_COUNTER ON PERSON (COUNTER, RATIO)");
      exec.ExecSql();
      ((IAutoIncAttributemapping)key).MakeColumnAutoInc("PERSON", "ID", database);
      // The second row is five nulls, so each mapping's null handling is run; ID is not inserted
      // and gets its value from the auto-increment.
      object[][] rows = { new object[] { "Ada", 42L, 0.5f, new byte[] { 1, 2, 3 }, TimeSpan.FromMinutes(90) }, new object[Columns.Length] };
      // This gives INSERT INTO PERSON (NAME, ..., DURATION) VALUES (:NAME, ..., :DURATION);
      // ParamByName finds parameters by these :Name markers.
      exec.AssignSqlText(String.Format("INSERT INTO PERSON ({0}) VALUES (:{1})", String.Join(", ", Columns), String.Join(", :", Columns)));
      foreach (object[] row in rows)
      {
        for (int i = 0; i < Columns.Length; i++)
          mappings[i].ValueToParameter(row[i], exec.ParamByName(Columns[i]));
        exec.ExecSql();
      }
      database.ReleaseExecQuery(exec);
      IQuery query = database.GetQuery();
      query.AssignSqlText("SELECT * FROM PERSON ORDER BY ID");
      for (query.Open(); !query.Eof; query.Next())
      {
        Console.Write("ID {0}", key.ColumnToValue(query.FieldValue("ID")));
        for (int i = 0; i < Columns.Length; i++)
          Console.Write(", {0} {1}", Columns[i], Show(mappings[i].ColumnToValue(query.FieldValue(Columns[i]))));
        Console.WriteLine();
      }
      query.Close();
      database.ReleaseQuery(query);
      Console.WriteLine("Tables: {0}", String.Join(", ", database.AllTableNames("")));
      foreach (DataRow index in database.GetIndexDefsForTable("PERSON").Rows)
        Console.WriteLine("Index {0}: {1}", index["IndexName"], index["ColumnName"]);
    }

    private static ISingleColumnAttributemapping Mapping(PersistenceMapperMimer mapper, string name)
    {
      // An unregistered name gives a null type, and Activator.CreateInstance throws on null.
      return (ISingleColumnAttributemapping)Activator.CreateInstance(mapper.SqlDatabaseConfig.GetPMapper(name));
    }

    private static string Show(object value)
    {
      if (value == null)
        return "null";
      byte[] bytes = value as byte[];
      // Byte arrays print as hex pairs, so { 1, 2, 3 } shows as 01-02-03.
      return bytes == null ? value.ToString() : BitConverter.ToString(bytes);
    }
  }
}
