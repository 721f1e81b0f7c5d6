/*
 * Extracts a member name from a lambda body, unwrapping a conversion such as the boxing in x =>
 * (object)x.Count, and falls back to the text of a constant.
 */
using System;
using System.Linq.Expressions;

namespace QuadaRo.Shared.NotifyPropertyChanged
{
    public static class TypeInspection
    {
        public static string NameOf<T>(Expression<Func<T, object>> expr)
        {
            return NameOf(expr.Body);
        }

        // parameterless lambda
        public static string NameOf<T>(Expression<Func<T>> expr)
        {
            return NameOf(expr.Body);
        }

        private static string NameOf(Expression expr)
        {
            MemberExpression memberExpr = null;

            var unaryExpr = expr as UnaryExpression;
            if (unaryExpr != null)
            {
                // A UnaryExpression appears when a value-type member is boxed to object for
                // Func<T, object>. Its operand holds the member access.
                memberExpr = unaryExpr.Operand as MemberExpression;
            }

            if (expr is MemberExpression)
            {
                memberExpr = expr as MemberExpression;
            }

            if (memberExpr != null)
            {
                return memberExpr.Member.Name;
            }

            var constExpr = expr as ConstantExpression;
            // Any other expression shape returns a marker string instead of throwing, and the
            // expression-based AddBinding overloads then reject it in property verification. A
            // null constant throws on ToString.
            return constExpr != null ? constExpr.Value.ToString() : "<Err:unknown expression type.>";
        }
    }
}
