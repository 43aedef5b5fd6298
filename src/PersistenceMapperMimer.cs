/*
 * Persistence mapper component for Mimer. It names MimerConnection as the connection type and
 * builds MimerIDatabaseImpl for database access. It also fills a SqlDatabaseConfig with the Mimer
 * engine settings, identifier limits, the length function name and the Mimer attribute mappers.
 * The Connection property is a typed view of the base DbConnection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data.Common;

using Mimer.Data.Client;

using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using Eco.Persistence.Model;
using Eco.Globalization;
using Eco.Persistence.Mimer;
using Eco.Persistence.Default;

 namespace Eco.Persistence
{

  [ToolboxItem(true), ToolboxBitmap(typeof(PersistenceMapperMimer),
    "Eco.Persistence.PersistenceMapperMimer.bmp")]
  public sealed class PersistenceMapperMimer : PersistenceMapperAdo2, IAutoHookable
  {

    protected override Type ConnectionType()
    {
      return typeof(MimerConnection);
    }

    public void InitializeSqlDatabaseConfig()
    {
      // Applies the static setup to this mapper's own config.
      InitializeSqlDatabaseConfig(this.SqlDatabaseConfig);
    }

    public static void InitializeSqlDatabaseConfig(SqlDatabaseConfig config)
    {
      // Engine settings are applied first; the assignments after it set identifier and index name
      // limits to 128 characters and the length function to CHAR_LENGTH.
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.Mimer, config);
      config.MaxDbIdentifierLength = 128;
      config.MaxIndexNameLength = 128;
      config.LengthFunctionName = "CHAR_LENGTH";
      // Keys are either CLR type names or the named mappings StringAsClob, StringAsNClob and
      // AutoInc.
      config.SetPMapper("System.Byte[]", typeof(ByteArrayAsMimerBlob));
      config.SetPMapper("System.TimeSpan", typeof(TimeSpanAsTimeStamp));
      config.SetPMapper("System.Int64", typeof(Int64AsBigInt));
      config.SetPMapper("System.Single", typeof(SingleAsFloat));
      config.SetPMapper("StringAsClob", typeof(StringAsMimerClob));
      config.SetPMapper("StringAsNClob", typeof(StringAsMimerNClob));
      config.SetPMapper("AutoInc", typeof(Int32AsAutoInc));
    }

 #region Properties

    [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
    DefaultValue(null),
    LocalizableDescription(typeof(PersistenceStringRes), "sPropertyConnection")]
    public MimerConnection Connection
    {
      // The getter uses as, so a connection that is not a MimerConnection reads as null; the
      // setter stores the value given, null included.
      get { return DbConnection as MimerConnection; }
      set { DbConnection = value; }
    }

 #endregion

    protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
    {
      // The engine-specific database object is created from the connection and config it is
      // handed.
      return new MimerIDatabaseImpl(connection, config);
    }

  }

}
