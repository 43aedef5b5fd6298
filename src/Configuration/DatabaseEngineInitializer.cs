namespace Eco.Persistence.Configuration
{
  public static class DatabaseEngineInitializer
  {
    /// <summary>
    /// The settings every engine starts from, SQL-92 entry level; an engine's mapper overrides
    /// them after.
    /// </summary>
    public static void InitializeDbEngineSettings(DataBaseEngine engine, SqlDatabaseConfig config)
    {
      config.MaxDbIdentifierLength = 18;
      config.MaxIndexNameLength = 18;
      config.LengthFunctionName = "LENGTH";
    }
  }
}
