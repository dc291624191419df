// Stand-in for DevExpress WPF, which no registry serves: filter criteria that the grids keep as given (a field compared with a value, joined with or).
namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// This stub defines only Equal, whereas DevExpress's BinaryOperatorType also has NotEqual,
    /// Greater, Less and the other comparisons.
    /// </summary>
    public enum BinaryOperatorType
    {
        Equal
    }

    public enum GroupOperatorType
    {
        Or
    }

    public abstract class CriteriaOperator
    {
        public static CriteriaOperator operator |(CriteriaOperator left, CriteriaOperator right)
        {
            if (left is null)
                return right;
            if (right is null)
                return left;
            return new GroupOperator(GroupOperatorType.Or, left, right);
        }
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
        {
            PropertyName = propertyName;
            Value = value;
            OperatorType = type;
        }

        public string PropertyName { get; }

        public object Value { get; }

        public BinaryOperatorType OperatorType { get; }
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = operands;
        }

        public GroupOperatorType OperatorType { get; }

        public CriteriaOperator[] Operands { get; }
    }
}
