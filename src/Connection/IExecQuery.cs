using System.Data;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// A statement that returns no rows; parameters are named by their :Name markers in the text.
  /// </summary>
  public interface IExecQuery
  {
    void AssignSqlText(string sqlText);
    IDataParameter ParamByName(string name);
    void ExecSql();
  }
}
