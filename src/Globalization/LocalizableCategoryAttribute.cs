using System;
using System.ComponentModel;

namespace Eco.Globalization
{
  /// <summary>
  /// A category whose text is the string of that name on the resource type.
  /// </summary>
  public class LocalizableCategoryAttribute : CategoryAttribute
  {
    public LocalizableCategoryAttribute(Type resourceType, string name): base((string)resourceType.GetField(name).GetValue(null))
    {
    }
  }
}
