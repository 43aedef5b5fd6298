namespace Eco.Persistence
{
  /// <summary>
  /// The strings that the persistence components show in a property grid, by name.
  /// </summary>
  public static class PersistenceStringRes
  {
    public const string sCategoryPersistence = "Persistence";
    public const string sPropertyConnection = "The database connection that the mapper stores its objects through.";
  }
}
