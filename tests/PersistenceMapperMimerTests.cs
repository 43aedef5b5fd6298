/*
 * Each test runs against a live database named by the MIMER_CONNECTION environment variable, with
 * a mapper and IDatabase built in the constructor; xUnit creates a new instance for every test.
 * Tests create their tables through Exec and read them through Read, which passes each column
 * value through a mapping's ColumnToValue. No table is dropped, and each test creates table names
 * that no other test uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;
using Eco.Persistence.Mimer;
using Eco.Persistence.Model;
using Mimer.Data.Client;
using Xunit;

namespace Eco.Persistence.Tests
{
  /// <summary>
  /// What the mapper, its database and its mappings do, with the rules they rest on.
  /// </summary>
  public class PersistenceMapperMimerTests
  {
    private readonly PersistenceMapperMimer mapper = new PersistenceMapperMimer();
    private readonly IDatabase database;

    public PersistenceMapperMimerTests()
    {
      mapper.InitializeSqlDatabaseConfig();
      mapper.Connection = new MimerConnection(Environment.GetEnvironmentVariable("MIMER_CONNECTION"));
      database = mapper.CreateIDatabase();
    }

    private ISingleColumnAttributemapping Mapping(string name)
    {
      return (ISingleColumnAttributemapping)Activator.CreateInstance(mapper.SqlDatabaseConfig.GetPMapper(name));
    }

    private void Exec(string sqlText)
    {
      IExecQuery query = database.GetExecQuery();
      query.AssignSqlText(sqlText);
      query.ExecSql();
      database.ReleaseExecQuery(query);
    }

    /// <summary>
    /// Values come back in the order of the query's rows.
    /// </summary>
    private List<object> Read(string sqlText, string column, ISingleColumnAttributemapping mapping)
    {
      List<object> values = new List<object>();
      IQuery query = database.GetQuery();
      query.AssignSqlText(sqlText);
      for (query.Open(); !query.Eof; query.Next())
        values.Add(mapping.ColumnToValue(query.FieldValue(column)));
      query.Close();
      database.ReleaseQuery(query);
      return values;
    }

    [Fact]
    public void ConfigureForMimer()
    {
      SqlDatabaseConfig config = mapper.SqlDatabaseConfig;
      // InitializeDbEngineSettings sets 18, 18 and LENGTH, so these values show that the mapper's
      // own settings replaced those defaults.
      Assert.Equal(new object[] { 128, 128, "CHAR_LENGTH" }, new object[] { config.MaxDbIdentifierLength, config.MaxIndexNameLength, config.LengthFunctionName });
      // ConvertAll pairs each name with its registered type by index; an unregistered name would
      // give null and fail the comparison.
      Assert.Equal(new Type[] { typeof(ByteArrayAsMimerBlob), typeof(TimeSpanAsTimeStamp), typeof(Int64AsBigInt), typeof(SingleAsFloat),
        typeof(StringAsMimerClob), typeof(StringAsMimerNClob), typeof(Int32AsAutoInc) },
        Array.ConvertAll(new string[] { "System.Byte[]", "System.TimeSpan", "System.Int64", "System.Single", "StringAsClob", "StringAsNClob", "AutoInc" }, config.GetPMapper));
    }

    [Fact]
    public void ConnectGivesMimerDatabaseAndDesignerInfo()
    {
      // IsType checks the exact class; Same checks that the database wraps the very connection set
      // on the mapper.
      Assert.Same(mapper.Connection, Assert.IsType<MimerIDatabaseImpl>(database).Connection);
      PropertyDescriptor connection = TypeDescriptor.GetProperties(mapper)["Connection"];
      Assert.Equal("Persistence", connection.Category);
      Assert.Equal(PersistenceStringRes.sPropertyConnection, connection.Description);
      // The resource name is looked up with the type's namespace put in front of it.
      Assert.NotNull(typeof(PersistenceMapperMimer).Assembly.GetManifestResourceStream(typeof(PersistenceMapperMimer), "Eco.Persistence.PersistenceMapperMimer.bmp"));
    }

    [Fact]
    public void AllTableNamesListsUserBaseTablesOnly()
    {
      Exec("CREATE TABLE LIST_A (ID INTEGER)");
      Exec("CREATE TABLE LIST_B (ID INTEGER)");
      Exec("CREATE VIEW LIST_VIEW AS SELECT ID FROM LIST_A");
      IList<string> all = database.AllTableNames("");
      Assert.Contains("LIST_A", all);
      Assert.DoesNotContain("LIST_VIEW", all);
      Assert.DoesNotContain("PG_CLASS", all);
      Assert.DoesNotContain("SQL_FEATURES", all);
      // LIST_VIEW also matches the LIKE pattern LIST%, so the exact result shows that views are
      // left out here too, and that the names come back sorted.
      Assert.Equal(new string[] { "LIST_A", "LIST_B" }, database.AllTableNames("LIST%"));
    }

    [Fact]
    public void IndexDefsGiveOneRowAnIndexColumn()
    {
      Exec("CREATE TABLE INDEXED (ID INTEGER PRIMARY KEY, A INTEGER, B INTEGER)");
      Exec("CREATE INDEX INDEXED_BA ON INDEXED (B, A)");
      List<string> rows = new List<string>();
      foreach (DataRow row in database.GetIndexDefsForTable("INDEXED").Rows)
        rows.Add(row["IndexName"] + "." + row["ColumnName"]);
      // There is one row for each column of each index, with columns in index order (B before A)
      // and indexes ordered by name; the primary key's index is listed as well.
      Assert.Equal(new string[] { "INDEXED_BA.B", "INDEXED_BA.A", "INDEXED_PKEY.ID" }, rows);
    }

    [Fact]
    public void NamedParametersGoByMarkerAndUnusedAreDropped()
    {
      Exec("CREATE TABLE NAMED (A INTEGER, B CLOB)");
      IExecQuery insert = database.GetExecQuery();
      insert.AssignSqlText("INSERT INTO NAMED (A, B) VALUES (:A, :B)");
      foreach (int a in new int[] { 1, 2 })
      {
        // B is set before A, which is the reverse of the marker order, so the stored rows show
        // that binding follows the markers and not the order in which parameters were asked for.
        insert.ParamByName("B").Value = "b" + a;
        IDataParameter unused = insert.ParamByName("Unused");
        insert.ParamByName("A").Value = a;
        insert.ExecSql();
        // The parameter that no marker uses is gone after ExecSql, so asking again gives a new
        // object.
        Assert.NotSame(unused, insert.ParamByName("Unused"));
      }
      database.ReleaseExecQuery(insert);
      Assert.Equal(new object[] { "b1", "b2" }, Read("SELECT B FROM NAMED ORDER BY A", "B", Mapping("StringAsClob")));
    }

    [Fact]
    public void MappingsStoreValuesAndNulls()
    {
      string[] names = { "System.Int64", "System.Single", "System.Byte[]", "StringAsClob", "StringAsNClob", "System.TimeSpan" };
      object[] values = { 42L, 0.5f, new byte[] { 1, 2 }, "clob", "nclob", TimeSpan.FromMinutes(90) };
      for (int i = 0; i < names.Length; i++)
      {
        ISingleColumnAttributemapping mapping = Mapping(names[i]);
        Exec(String.Format("CREATE TABLE STORED{0} (V {1})", i, mapping.ColumnType(0)));
        IExecQuery insert = database.GetExecQuery();
        insert.AssignSqlText(String.Format("INSERT INTO STORED{0} (V) VALUES (:V)", i));
        foreach (object value in new object[] { values[i], null })
        {
          mapping.ValueToParameter(value, insert.ParamByName("V"));
          insert.ExecSql();
        }
        database.ReleaseExecQuery(insert);
        // Each table gets its value and then a null; the expected order needs the database to sort
        // nulls after values.
        Assert.Equal(new object[] { values[i], null }, Read(String.Format("SELECT V FROM STORED{0} ORDER BY V", i), "V", mapping));
      }
    }

    [Fact]
    public void MappingsCheckAndParseTheirValues()
    {
      IDataParameter parameter = database.GetExecQuery().ParamByName("P");
      // A boxed int is not taken where a long is expected; there is no widening.
      Assert.Throws<ArgumentException>(delegate { Mapping("System.Int64").ValueToParameter(1, parameter); });
      Assert.Throws<ArgumentException>(delegate { Mapping("StringAsNClob").ColumnToValue(1); });
      // German culture uses a comma as its decimal separator, so reading "0.5" as 0.5 below shows
      // that parsing ignores the current culture.
      System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
      Mapping("System.Int64").StringToParameter("42", parameter);
      Assert.Equal(42L, parameter.Value);
      Mapping("System.Single").StringToParameter("0.5", parameter);
      Assert.Equal(0.5f, parameter.Value);
      Mapping("System.Single").StringToParameter("", parameter);
      Assert.Equal(DBNull.Value, parameter.Value);
      // Byte arrays cannot be given as text, and IsEqual below compares their contents, not their
      // references.
      Assert.Throws<InvalidOperationException>(delegate { Mapping("System.Byte[]").StringToParameter("1", parameter); });
      Assert.True(Mapping("System.Byte[]").IsEqual(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
      Assert.False(Mapping("System.Byte[]").IsEqual(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
      Assert.Throws<NotSupportedException>(delegate { Mapping("AutoInc").ValueToParameter(1, parameter); });
    }

    [Fact]
    public void AutoIncKeysComeFromSequence()
    {
      IAutoIncAttributemapping autoInc = (IAutoIncAttributemapping)Mapping("AutoInc");
      Exec("CREATE TABLE AUTO (ID INTEGER NOT NULL, NAME CLOB)");
      autoInc.MakeColumnAutoInc("AUTO", "ID", database);
      // The second call on the same column must succeed.
      autoInc.MakeColumnAutoInc("AUTO", "ID", database);
      Exec("INSERT INTO AUTO (NAME) VALUES ('a')");
      Exec("INSERT INTO AUTO (NAME) VALUES ('b')");
      // The inserts leave ID out, so the values come from the sequence starting at 1, and they
      // read back as Int32.
      Assert.Equal(new object[] { 1, 2 }, Read("SELECT ID FROM AUTO ORDER BY ID", "ID", Mapping("AutoInc")));
      Assert.ThrowsAny<Exception>(delegate { autoInc.MakeColumnAutoInc("AUTO", "MISSING", database); });
      // The name AUTO_MISSING joins the table and column names; the failed call must leave no
      // sequence under it.
      Assert.Empty(Read("SELECT SEQUENCE_NAME FROM INFORMATION_SCHEMA.EXT_SEQUENCES WHERE SEQUENCE_NAME = 'AUTO_MISSING'", "SEQUENCE_NAME", Mapping("StringAsClob")));
    }
  }
}
