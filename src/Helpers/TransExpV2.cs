/*
 * Maps a TIn to a new TOut by copying each writable TOut property from the TIn property of the
 * same name. The mapping is built as an expression tree and compiled once for each TIn/TOut pair,
 * in the static field initializer, and Trans only invokes it. The copy is shallow: reference
 * values are assigned, not cloned.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Zenrozo.Microseismic.BaseLib.Helpers
{
    public static class TransExpV2<TIn, TOut>
    {
        private static readonly Func<TIn, TOut> cache = GetFunc();
        
        private static Func<TIn, TOut> GetFunc()
        {
            ParameterExpression parameterExpression = Expression.Parameter(typeof(TIn), "p");
            List<MemberBinding> memberBindingList = new List<MemberBinding>();

            foreach (var item in typeof(TOut).GetProperties())
            {
                if (!item.CanWrite)
                    continue;
                // Every writable TOut property needs a same-named readable TIn property of
                // assignable type; otherwise building fails and the type initializer throws on
                // every use.
                MemberExpression property = Expression.Property(parameterExpression, typeof(TIn).GetProperty(item.Name));
                MemberBinding memberBinding = Expression.Bind(item, property);
                memberBindingList.Add(memberBinding);
            }

            MemberInitExpression memberInitExpression = Expression.MemberInit(Expression.New(typeof(TOut)), memberBindingList.ToArray());
            Expression<Func<TIn, TOut>> lambda = Expression.Lambda<Func<TIn, TOut>>(memberInitExpression, new ParameterExpression[] { parameterExpression });
            return lambda.Compile();
        }
        
        public static TOut Trans(TIn tIn)
        {
            return cache(tIn);
        }
    }
}
