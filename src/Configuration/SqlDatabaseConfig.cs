using System;
using System.Collections.Generic;

namespace Eco.Persistence.Configuration
{
  /// <summary>
  /// The settings of one database engine, and the attribute mapping registered for each CLR type
  /// name or mapping name of the model.
  /// </summary>
  public class SqlDatabaseConfig
  {
    private readonly Dictionary<string, Type> pMappers = new Dictionary<string, Type>();

    public int MaxDbIdentifierLength { get; set; }

    public int MaxIndexNameLength { get; set; }

    public string LengthFunctionName { get; set; }

    public void SetPMapper(string name, Type mapperType)
    {
      pMappers[name] = mapperType;
    }

    /// <summary>
    /// The mapping type registered under the name, or null when there is none.
    /// </summary>
    public Type GetPMapper(string name)
    {
      Type mapperType;
      pMappers.TryGetValue(name, out mapperType);
      return mapperType;
    }
  }
}
