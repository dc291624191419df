/*
 * Sends a call on TInterface, written as a lambda, to a remote implementation and awaits its
 * completion or result.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ZalraVo.Update.Common
{
    public interface IServiceInvoker<TInterface> where TInterface : class
    {
        Task InvokeAsync(Expression<Action<TInterface>> expression);
        Task<TResult> InvokeAsync<TResult>(Expression<Func<TInterface, TResult>> expression);
    }
}
