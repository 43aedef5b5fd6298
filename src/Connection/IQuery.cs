using System.Data;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// A query that reads rows; parameters are named by their :Name markers in the text.
  /// </summary>
  public interface IQuery
  {
    void AssignSqlText(string sqlText);
    IDataParameter ParamByName(string name);
    void Open();
    bool Eof { get; }
    void Next();
    object FieldValue(string columnName);
    void Close();
  }
}
