/*
 * Declares the binding contracts: a source exposes one object to bind to, and IDataSource adds
 * events that bracket data changes and reloads.
 */
using System;

namespace ZendeDor.TradeManager.Binding
{
    #region ...
    internal delegate String EntityAsString<TEntity>(TEntity _entity);
    #endregion

    public interface IBaseDataSource
    {
        object DataBindingObject { get; }
    }

    public interface IDataSource : IBaseDataSource
    {
        event EventHandler StartDataChanging;
        event EventHandler FinishDataChanging;
        event EventHandler ReloadStart;
        event EventHandler ReloadComplete;
    }
}
