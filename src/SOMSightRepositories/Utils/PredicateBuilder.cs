/*
 * Builds filter expressions by combining lambdas, so a query filter can be assembled step by step,
 * starting from True.
 */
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

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> pLeft, Expression<Func<T, bool>> pRight)
        {
            // The two lambdas have different parameter objects, so Rebinder swaps the right one
            // for the left one. The result is a single lambda over one parameter that a LINQ
            // provider such as EF Core can translate.
            var body = new Rebinder(pRight.Parameters[0], pLeft.Parameters[0]).Visit(pRight.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(pLeft.Body, body), pLeft.Parameters);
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
