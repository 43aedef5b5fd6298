// Stand-in for Mimer's data provider: a parameter sent to PostgreSQL through Npgsql.
using NpgsqlTypes;

namespace Mimer.Data.Client
{
  public class MimerParameter : Npgsql.NpgsqlParameter
  {
    private MimerDbType mimerDbType;

    public MimerDbType MimerDbType
    {
      get { return mimerDbType; }
      set
      {
        mimerDbType = value;
        NpgsqlDbType = value == MimerDbType.Binary ? NpgsqlDbType.Bytea : NpgsqlDbType.Text;
      }
    }
  }
}
