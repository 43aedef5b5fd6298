using System;
using System.ComponentModel;

namespace Eco.Globalization
{
  /// <summary>
  /// A description whose text is the string of that name on the resource type.
  /// </summary>
  public class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    public LocalizableDescriptionAttribute(Type resourceType, string name): base((string)resourceType.GetField(name).GetValue(null))
    {
    }
  }
}
