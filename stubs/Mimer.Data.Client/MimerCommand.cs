// Stand-in for Mimer's data provider: a command that rewrites Mimer's SQL into PostgreSQL's and
// runs it through Npgsql.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

using Npgsql;

namespace Mimer.Data.Client
{
  public class MimerCommand : NpgsqlCommand
  {
    // String literals are matched only to be left as they are.
    private static readonly Regex MimerSql = new Regex(@"'[^']*'|\?|\bCREATE\s+UNIQUE\s+SEQUENCE\b|" +
      @"\bNEXT_VALUE\s+OF\s+(\w+)|\bINFORMATION_SCHEMA\.EXT_SEQUENCES\b|\bN?CLOB\b|\bBLOB\b", RegexOptions.IgnoreCase);

    public MimerCommand(NpgsqlConnection connection): base(null, connection)
    {
    }

    protected override DbParameter CreateDbParameter()
    {
      return new MimerParameter();
    }

    public override int ExecuteNonQuery()
    {
      return RunPositional(delegate { return base.ExecuteNonQuery(); });
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
      return RunPositional(delegate { return base.ExecuteDbDataReader(behavior); });
    }

    /// <summary>
    /// Mimer binds parameters by position: Npgsql sees them unnamed while the command runs, and
    /// they get their names back after.
    /// </summary>
    private T RunPositional<T>(Func<T> run)
    {
      string[] names = new string[Parameters.Count];
      for (int i = 0; i < names.Length; i++)
      {
        names[i] = Parameters[i].ParameterName;
        Parameters[i].ParameterName = "";
      }
      TranslateSql();
      try
      {
        return run();
      }
      finally
      {
        for (int i = 0; i < names.Length; i++)
          Parameters[i].ParameterName = names[i];
      }
    }

    private void TranslateSql()
    {
      int position = 0;
      CommandText = MimerSql.Replace(CommandText, delegate(Match match)
      {
        string token = match.Value.ToUpperInvariant();
        if (token == "?")
          return "$" + (++position);
        if (token.StartsWith("CREATE"))
          return "CREATE SEQUENCE";
        if (match.Groups[1].Success)
          return String.Format("nextval('{0}')", match.Groups[1].Value);
        if (token.StartsWith("INFORMATION_SCHEMA"))
          return "(SELECT UPPER(sequence_name) AS sequence_name FROM information_schema.sequences) AS ext_sequences";
        if (token.EndsWith("CLOB"))
          return "TEXT";
        return token == "BLOB" ? "BYTEA" : match.Value;
      });
    }
  }
}
