/*
 * Wraps one command made on the database's connection and serves both as a row-reading query and
 * as a statement. The text is only stored until Open or ExecSql, when the database prepares the
 * command with it. Open then reads the first row, so Eof, Next and FieldValue work as a cursor
 * until Close.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// A query or statement over one command of the database's connection.
  /// </summary>
  public sealed class Ado2Query: IQuery, IExecQuery, IDisposable
  {
    private readonly Ado2IDatabaseImpl database;
    private readonly DbCommand command;
    private string sqlText;
    private DbDataReader reader;
    private bool eof = true;

    public Ado2Query(Ado2IDatabaseImpl database)
    {
      this.database = database;
      command = database.Connection.CreateCommand();
    }

    public void AssignSqlText(string sqlText)
    {
      this.sqlText = sqlText;
    }

    /// <summary>
    /// The parameter of that name, added when the command has none, so it is the driver's own.
    /// </summary>
    public IDataParameter ParamByName(string name)
    {
      IDataParameter parameter = Ado2IDatabaseImpl.FindParameter(command.Parameters, name);
      if (parameter == null)
      {
        parameter = command.CreateParameter();
        parameter.ParameterName = name;
        command.Parameters.Add(parameter);
      }
      return parameter;
    }

    public void Open()
    {
      // Each run prepares the command again from the stored text, so a new text or a parameter
      // added since the last run is taken up.
      database.PrepareCommand(command, sqlText);
      reader = command.ExecuteReader();
      // An empty result leaves Eof true here, before any FieldValue call.
      Next();
    }

    public bool Eof
    {
      get { return eof; }
    }

    public void Next()
    {
      eof = !reader.Read();
    }

    public object FieldValue(string columnName)
    {
      return reader[columnName];
    }

    public void Close()
    {
      reader.Close();
      eof = true;
    }

    public void ExecSql()
    {
      database.PrepareCommand(command, sqlText);
      command.ExecuteNonQuery();
    }

    public void Dispose()
    {
      command.Dispose();
    }
  }
}
