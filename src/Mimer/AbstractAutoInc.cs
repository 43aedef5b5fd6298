/*
 * Gives a column its values from a Mimer sequence. The sequence name is built from the table and
 * column names, looked up in INFORMATION_SCHEMA.EXT_SEQUENCES, and created if absent. The column
 * default is then set to NEXT_VALUE OF that sequence, with both statements in one transaction that
 * is rolled back on error. Binding a value or string through a parameter throws
 * NotSupportedException.
 */
using System;
using System.Data;

using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Model;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Mimer
{

  public abstract class AbstractAutoInc: AbstractNumericSingleColumnAttribute
  {

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      throw new NotSupportedException("Dont Call Int32AsAutoInc.ValueToParameter");
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      throw new NotSupportedException("Dont Call Int32AsAutoInc.StringToParameter");
    }

    private bool SequenceExists(string name, IDatabase db)
    {
      IQuery query = db.GetQuery();
      bool retVal = false;
      try
      {
        // The name is embedded as a literal with each single quote doubled. The nested finally
        // blocks close the query and release it even when Open throws.
        query.AssignSqlText(String.Format("SELECT * FROM INFORMATION_SCHEMA.EXT_SEQUENCES WHERE SEQUENCE_NAME = '{0}'", name.Replace("'", "''")));
        query.Open();
        try
        {
          // Any returned row counts as the sequence existing.
          retVal = !query.Eof;
        }
        finally
        {
          query.Close();
        }
      }
      finally
      {
        db.ReleaseQuery(query);
      }
      return retVal;
    }

    public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database)
    {
      // Table Person and column Id give PERSON_ID, the name used both in the lookup and in CREATE
      // and ALTER.
      string sequenceName = tableName + '_' + columnName;
      sequenceName = sequenceName.ToUpper();
      // The existence check runs on its own query before the transaction starts.
      bool doCreateSequence = !SequenceExists(sequenceName, database);
      database.StartTransaction();
      IExecQuery query = database.GetExecQuery();
      try
      {
        if(doCreateSequence)
        {
          query.AssignSqlText(String.Format("CREATE UNIQUE SEQUENCE {0}", sequenceName));
          query.ExecSql();
        }
        query.AssignSqlText(String.Format("ALTER TABLE {0} ALTER {1} SET DEFAULT NEXT_VALUE OF {2}",
          tableName, columnName, sequenceName));
        query.ExecSql();
        database.Commit();
      }
      catch(Exception)
      {
        // On any failure the transaction is rolled back and the same exception rethrown; the
        // finally block still releases the exec query.
        database.RollBack();
        throw;
      }
      finally
      {
        database.ReleaseExecQuery(query);
      }
    }

  }

}
