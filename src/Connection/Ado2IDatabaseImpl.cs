using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// A database over an ADO.NET connection.
  /// </summary>
  public abstract class Ado2IDatabaseImpl: IDatabase
  {
    // A :Name marker; string literals are matched only to be left as they are.
    private static readonly Regex Markers = new Regex(@"'[^']*'|:(\w+)");
    private readonly DbConnection connection;
    private DbTransaction transaction;

    protected Ado2IDatabaseImpl(DbConnection connection, SqlDatabaseConfig config)
    {
      this.connection = connection;
    }

    public DbConnection Connection
    {
      get { return connection; }
    }

    public void EnsureConnected()
    {
      if (connection.State == ConnectionState.Closed)
        connection.Open();
    }

    public static DataTable CreateIndexDefsTable()
    {
      DataTable result = new DataTable();
      result.Columns.Add("IndexName", typeof(string));
      result.Columns.Add("ColumnName", typeof(string));
      return result;
    }

    public abstract IList<string> AllTableNames(string pattern);

    public abstract DataTable GetIndexDefsForTable(string tableName);

    public virtual bool AlwaysReadInTransactions
    {
      get { return false; }
    }

    public IQuery GetQuery()
    {
      return new Ado2Query(this);
    }

    public void ReleaseQuery(IQuery query)
    {
      ((Ado2Query)query).Dispose();
    }

    public IExecQuery GetExecQuery()
    {
      return new Ado2Query(this);
    }

    public void ReleaseExecQuery(IExecQuery query)
    {
      ((Ado2Query)query).Dispose();
    }

    public void StartTransaction()
    {
      EnsureConnected();
      transaction = connection.BeginTransaction();
    }

    public void Commit()
    {
      transaction.Commit();
      transaction = null;
    }

    public void RollBack()
    {
      transaction.Rollback();
      transaction = null;
    }

    /// <summary>
    /// Queries open the connection, run in the open transaction, and pass their text through
    /// HandleCommandParameters.
    /// </summary>
    internal void PrepareCommand(DbCommand command, string sqlText)
    {
      EnsureConnected();
      command.Transaction = transaction;
      command.CommandText = HandleCommandParameters(sqlText, command.Parameters);
    }

    /// <summary>
    /// The text as the engine takes it; this one takes it as it is.
    /// </summary>
    protected virtual string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
    {
      return commandText;
    }

    internal static IDataParameter FindParameter(IDataParameterCollection parameters, string name)
    {
      foreach (IDataParameter parameter in parameters)
        if (parameter.ParameterName == name)
          return parameter;
      return null;
    }

    /// <summary>
    /// Drops each parameter whose :Name marker is not in the text.
    /// </summary>
    protected void RemoveUnusedVariables(string commandText, IDataParameterCollection parameters)
    {
      HashSet<string> used = new HashSet<string>();
      foreach (Match marker in Markers.Matches(commandText))
        used.Add(marker.Groups[1].Value);
      for (int i = parameters.Count - 1; i >= 0; i--)
        if (!used.Contains(((IDataParameter)parameters[i]).ParameterName))
          parameters.RemoveAt(i);
    }

    /// <summary>
    /// Makes each :Name marker of a parameter a ?, and puts those parameters first, in the order
    /// of their markers.
    /// </summary>
    protected string ConvertParametersToQuestionMarks(string commandText, IDataParameterCollection parameters)
    {
      List<IDataParameter> ordered = new List<IDataParameter>();
      string result = Markers.Replace(commandText, delegate(Match marker)
      {
        IDataParameter parameter = marker.Groups[1].Success ? FindParameter(parameters, marker.Groups[1].Value) : null;
        if (parameter == null)
          return marker.Value;
        ordered.Add(parameter);
        return "?";
      });
      for (int i = 0; i < ordered.Count; i++)
      {
        parameters.Remove(ordered[i]);
        parameters.Insert(i, ordered[i]);
      }
      return result;
    }
  }
}
