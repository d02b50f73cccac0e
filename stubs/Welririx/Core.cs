// Stand-in of the product's web application framework: results, and components over records
// stored in memory, filtered as SQL would filter their tables.
namespace Welririx.Core
{
  using System;

  public enum ResultSeverity
  {
    Success,
    Error,
    Fatal
  }

  public class Result
  {
    public static readonly Result Success = new Result(0L, ResultSeverity.Success, string.Empty);
    public static readonly Result NoDataFound = new Result(0L, ResultSeverity.Success, "No data found.");

    public Result(object source, long code, ResultSeverity severity, string message, Exception exception)
      : this(code, severity, message)
    {
    }

    public Result(long code, ResultSeverity severity, Exception exception)
      : this(code, severity, exception.Message)
    {
    }

    private Result(long code, ResultSeverity severity, string message)
    {
      this.Code = code;
      this.Severity = severity;
      this.Message = message;
    }

    public long Code { get; private set; }
    public ResultSeverity Severity { get; private set; }
    public string Message { get; private set; }
    public bool IsSuccess { get { return this.Severity == ResultSeverity.Success; } }
    public bool IsNoDataFound { get { return this == NoDataFound; } }
  }
}

namespace Welririx.Core.Business
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Welririx.Core.Data;

  public interface IComponent
  {
    string MonikerName { get; }
    object PrimaryKey { get; }
    object GetProperty(string name);
  }

  public interface IComponentCollection
  {
    object PrimaryKey { get; set; }
    Result Load();
    Result Load(DBOperativeCollection operatives);
  }

  /// <summary>
  /// A record of the type its moniker names: its properties by name.
  /// </summary>
  public class Component : Dictionary<string, object>, IComponent
  {
    public Component(string monikerName, object primaryKey)
    {
      this.MonikerName = monikerName;
      this.PrimaryKey = primaryKey;
    }

    public string MonikerName { get; private set; }
    public object PrimaryKey { get; private set; }

    public object GetProperty(string name)
    {
      return this[name];
    }
  }

  /// <summary>
  /// The stored records of one moniker; Items holds those that the last load kept.
  /// </summary>
  public class ComponentCollection : IComponentCollection
  {
    private readonly string moniker;
    private readonly IEnumerable<Component> records;

    public ComponentCollection(string moniker, IEnumerable<Component> records)
    {
      this.moniker = moniker;
      this.records = records;
    }

    public object PrimaryKey { get; set; }
    public List<Component> Items { get; private set; }

    public Result Load()
    {
      return this.Keep(record => Equals(record.PrimaryKey, this.PrimaryKey));
    }

    public Result Load(DBOperativeCollection operatives)
    {
      foreach (IDOperativeByCommonID operative in operatives)
      {
        if ("Welririx." + operative.Schema + "." + operative.Table != this.moniker)
        {
          return new Result(this, 208L, ResultSeverity.Error, "Invalid object name '" + operative.Schema + "." + operative.Table + "'.", null);
        }
      }
      return this.Keep(record => operatives.All(operative => operative.Matches(record)));
    }

    private Result Keep(Func<Component, bool> match)
    {
      this.Items = this.records.Where(record => record.MonikerName == this.moniker && match(record)).ToList();
      return this.Items.Count > 0 ? Result.Success : Result.NoDataFound;
    }
  }
}

namespace Welririx.Core.Data
{
  using System.Collections.Generic;
  using Welririx.Core.Business;

  public enum ComparisonOperator
  {
    NotEqual
  }

  public class DBOperativeCollection : List<IDOperativeByCommonID>
  {
  }

  /// <summary>
  /// A condition on a column: the field "T.Column" of schema "S" is a column of the table of
  /// "Welririx.S.T".
  /// </summary>
  public class IDOperativeByCommonID
  {
    private readonly string column;
    private readonly ComparisonOperator comparison;
    private readonly object value;

    public IDOperativeByCommonID(string schema, string field, ComparisonOperator comparison, object value)
    {
      this.Schema = schema;
      this.Table = field.Substring(0, field.IndexOf('.'));
      this.column = field.Substring(field.IndexOf('.') + 1);
      this.comparison = comparison;
      this.value = value;
    }

    public string Schema { get; private set; }
    public string Table { get; private set; }

    public bool Matches(Component record)
    {
      object recordValue;
      record.TryGetValue(this.column, out recordValue);
      return Equals(recordValue, this.value) != (this.comparison == ComparisonOperator.NotEqual);
    }
  }
}
