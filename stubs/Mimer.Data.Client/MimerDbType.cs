// Stand-in for Mimer's data provider: the Mimer column types that the mappings bind.
namespace Mimer.Data.Client
{
  public enum MimerDbType
  {
    Binary,
    Clob,
    NClob
  }
}
