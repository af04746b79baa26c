using System.Linq;
using System.Linq.Expressions;

namespace Honeywell.Style.Extensions
{
    /// <summary>
    /// Extension to the Expression class of lambda expressions
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Accepts a lambda, a member access or a converted member access and returns a dotted
        /// path. For example, x =&gt; x.Parent.Name gives "Parent.Name". Any other node type throws
        /// ApplicationException.
        /// </summary>
        internal static string GetPropertyFullName(this Expression propertyExpression)
        {
            // extract member expression from expressions like x => x.Coluna as MemberExpression 
            if (propertyExpression is MemberExpression)
                return GetPropertyName(propertyExpression as MemberExpression);
            // extract member expression from expressions like x=> convert(x.Coluna) as UnaryExpression
            else if (propertyExpression is UnaryExpression)
                return GetPropertyName((propertyExpression as UnaryExpression).Operand as MemberExpression);
            // extract body expression from expressions like x => x.Coluna as LambdaExpression
            else if(propertyExpression is LambdaExpression)
                return GetPropertyFullName((propertyExpression as LambdaExpression).Body);

            // Reached for any node that is not a member, unary or lambda expression, such as a
            // method call.
            throw new System.ApplicationException(string.Format("Expression: {0} is not MemberExpression", propertyExpression));
        }

        // method to get a string with the property name like "ParentClass.ChildrenClass.Property" from MemberExpression
        private static string GetPropertyName(MemberExpression me)
        {
            // Recursion stops at the lambda parameter, an "as" cast or a captured constant. So the
            // path never includes the parameter or a closure field's owner.
            var name = me.Member.Name; // will return "Property" to a MemberExpression like x.ChildrenClass.Property
            // extract property name recursively while it is not a ParameterExpression or TypeAsUnaryExpression (by example, in methods static on a class)
            if (me.Expression.NodeType != ExpressionType.Parameter &&
                me.Expression.NodeType != ExpressionType.TypeAs &&
                me.Expression.NodeType != ExpressionType.Constant
                )
            {
                // Any other intermediate node that is not a MemberExpression arrives here as null
                // and throws NullReferenceException on the next level.
                name = GetPropertyName(me.Expression as MemberExpression) + "." + name;
            }
            return name;
        }
    }

}
