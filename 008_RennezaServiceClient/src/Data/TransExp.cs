/*
 * Copies same-named public properties from a TIn object into a new TOut through a compiled
 * expression. The static readonly field is set when TransExp<TIn, TOut> is first used, so the
 * reflection and compile cost is paid once per type pair, and each Trans call only runs the
 * delegate.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Generic;

namespace Renneza.Service.Client.Data
{
    public static class TransExp<TIn, TOut>
    {
        private static readonly Func<TIn, TOut> cache = GetFunc();
        private static Func<TIn, TOut> GetFunc()
        {
            ParameterExpression parameterExpression = Expression.Parameter(typeof(TIn), "p");
            List<MemberBinding> memberBindingList = new List<MemberBinding>();
            foreach (var item in typeof(TOut).GetProperties())
            {
                if (!item.CanWrite || item.GetSetMethod() == null)
                    continue;
                // If TIn lacks a property with the same name, or the types cannot bind,
                // Expression.Property or Bind throws and the property is skipped, keeping its
                // default value.
                try
                {
                    MemberExpression property = Expression.Property(parameterExpression, typeof(TIn).GetProperty(item.Name));
                    MemberBinding memberBinding = Expression.Bind(item, property);
                    memberBindingList.Add(memberBinding);
                }
                catch (Exception)
                {

                }
            }
            // TOut needs a public parameterless constructor; otherwise this throws inside static
            // initialization and surfaces as a TypeInitializationException.
            MemberInitExpression memberInitExpression = Expression.MemberInit(Expression.New(typeof(TOut)), memberBindingList.ToArray());
            Expression<Func<TIn, TOut>> lambda = Expression.Lambda<Func<TIn, TOut>>(memberInitExpression, new ParameterExpression[] { parameterExpression });
            return lambda.Compile();

        }
        public static TOut Trans(TIn tIn)
        {
            // A null tIn throws as soon as any bound property is read.
            return cache(tIn);
        }

    }
}
