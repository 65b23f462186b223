/*
 * Joins two predicate expressions into one lambda that a query provider can still translate. Both
 * bodies are rewritten to use a single new parameter and combined with AndAlso. For example, x =>
 * x.A > 1 and y => y.B == 2 become p => p.A > 1 && p.B == 2.
 */
using System;
using System.Linq.Expressions;

namespace GarvaVan
{
    internal static class csFilter
    {
        public static Expression<Func<T, bool>> AndAlso<T>(
                       this Expression<Func<T, bool>> expr1,
                      Expression<Func<T, bool>> expr2)
        {
            // A fresh shared parameter is needed; without it, each body would refer to a parameter
            // missing from the new lambda.
            var param = Expression.Parameter(typeof(T));
            var rep1 = new ReplaceExpressionVisitor(expr1.Parameters[0], param);
            var vis1 = rep1.Visit(expr1.Body);

            var rep2 = new ReplaceExpressionVisitor(expr2.Parameters[0], param);
            var vis2 = rep2.Visit(expr2.Body);

            return Expression.Lambda<Func<T, bool>>(
                       Expression.AndAlso(vis1, vis2), param);
        }

        internal class ReplaceExpressionVisitor
            : ExpressionVisitor
        {
            private readonly Expression _oldValue;
            private readonly Expression _newValue;

            public ReplaceExpressionVisitor(Expression oldValue, Expression newValue)
            {
                _oldValue = oldValue;
                _newValue = newValue;
            }

            public override Expression Visit(Expression node)
            {
                // Compares by reference, so only that exact parameter node is replaced.
                if (node == _oldValue)
                    return _newValue;
                return base.Visit(node);
            }
        }
    }
}
