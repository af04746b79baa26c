using System.Linq.Expressions;

namespace Honeywell.Application.Helper
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The property path of a lambda such as () => Name, which gives "Name": the same name
        /// NotifyOfPropertyChange(() => Name) passes. A path through other members keeps them,
        /// e.g. () => Model.Name gives "Model.Name".
        /// </summary>
        public static string GetPropertyFullName(this Expression propertyExpression)
        {
            if (propertyExpression is LambdaExpression lambda)
                return GetPropertyFullName(lambda.Body);
            if (propertyExpression is UnaryExpression unary)
                return GetPropertyFullName(unary.Operand);

            var member = (MemberExpression)propertyExpression;
            var owner = member.Expression;
            if (owner is MemberExpression)
                return GetPropertyFullName(owner) + "." + member.Member.Name;
            return member.Member.Name;
        }
    }
}
