using System;
using System.Linq.Expressions;

namespace SOMSightRepositories.Utils
{
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return x => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            var body = new Rebinder(right.Parameters[0], left.Parameters[0]).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, body), left.Parameters);
        }

        private class Rebinder : ExpressionVisitor
        {
            private readonly ParameterExpression from, to;

            public Rebinder(ParameterExpression pFrom, ParameterExpression pTo)
            {
                from = pFrom;
                to = pTo;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == from ? to : node;
            }
        }
    }
}
