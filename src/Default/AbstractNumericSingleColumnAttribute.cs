using Eco.Persistence.Configuration;

namespace Eco.Persistence.Default
{
  /// <summary>
  /// A numeric column takes the modelled default as it is.
  /// </summary>
  public abstract class AbstractNumericSingleColumnAttribute: AbstractSingleColumnAttribute
  {
    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }
  }
}
