namespace Eco.Persistence
{
  /// <summary>
  /// Marks a component that the designer hooks up by itself.
  /// </summary>
  public interface IAutoHookable
  {
  }
}
