/*
 * Attributes for properties that describe filter clauses. The shared base holds bracket,
 * logical-operator, order and null-value settings. One subclass adds a table, a field and a
 * comparison operator, and the other holds a method name in MethodGetWhere.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterQueryClauseAttributeBase : Attribute
    {
        private int id;

        public FilterQueryClauseAttributeBase()
        {
            // Each instance takes the hash of a new GUID string as its id, so two attributes with
            // identical settings still usually hash differently.
            this.id = Guid.NewGuid().ToString().GetHashCode();
        }


        public RoundBracketType RoundBracket { get; set; }
        public LogicalOperatorType LogicalOperator { get; set; }
        public override int GetHashCode()
        {
            return this.id;
        }


        public int Order { get; set; }
        public bool UseNullValue { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FilterQueryClauseAttribute : FilterQueryClauseAttributeBase
    {
        public FilterQueryClauseAttribute() : base()
        { }

        /// <summary>
        /// テーブル名
        /// </summary>
        public string DbTable { get; set; }

        /// <summary>
        /// フィールド名
        /// </summary>
        public string DbField { get; set; }

        /// <summary>
        /// 論理演算子(=, &gt;, &gt;=, &lt;, &lt;=)
        /// </summary>
        public EqualityOperatorType EqualityOperator { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CustomFilterQueryClauseAttribute : FilterQueryClauseAttributeBase
    {
        public CustomFilterQueryClauseAttribute() : base()
        { }

        /// <summary>
        /// The method name is only stored here as a string; nothing in this class resolves or calls
        /// it.
        /// </summary>
        public string MethodGetWhere { get; set; }
    }
}
