using System;
using System.ComponentModel;
using System.Data.Common;

using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
  /// <summary>
  /// Base of the ADO.NET persistence mappers: an engine's mapper names its connection type and
  /// makes its database class.
  /// </summary>
  public abstract class PersistenceMapperAdo2 : Component
  {
    private readonly SqlDatabaseConfig sqlDatabaseConfig = new SqlDatabaseConfig();

    public SqlDatabaseConfig SqlDatabaseConfig
    {
      get { return sqlDatabaseConfig; }
    }

    public DbConnection DbConnection { get; set; }

    protected abstract Type ConnectionType();

    protected abstract IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config);

    public IDatabase CreateIDatabase()
    {
      return InternalCreateIDatabase(DbConnection, SqlDatabaseConfig);
    }
  }
}
