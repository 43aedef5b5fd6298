using System;

namespace Eco.Persistence.Default
{
  /// <summary>
  /// Base of the single column mappings: the column value comes back through ColumnToValue.
  /// </summary>
  public abstract class AbstractSingleColumnAttribute
  {
    public abstract object ColumnToValue(object columnValue);

    public virtual bool IsEqual(object value, object columnValue)
    {
      return Object.Equals(value, ColumnToValue(columnValue));
    }

    /// <summary>
    /// Null and DBNull pass; any other value must be of the type.
    /// </summary>
    protected void EnsureType(object value, Type type)
    {
      if (value != null && !DBNull.Value.Equals(value) && !type.IsInstanceOfType(value))
        throw new ArgumentException(String.Format("A value of type {0} was given where {1} was expected", value.GetType(), type));
    }
  }
}
