/*
 * Names the database engines; Mimer is the only one.
 */
namespace Eco.Persistence.Configuration
{
  public enum DataBaseEngine
  {
    Mimer
  }
}
