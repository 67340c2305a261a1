/*
 * Passes the transaction and the record of a post to event handlers; both are set once in the
 * constructor.
 */
using System;

namespace MeldaVex.DBConnection
  {
  public class PostEventArgs<T> : EventArgs
    {
    public PostEventArgs(IDataTransaction transaction, T record)
      {
      Transaction = transaction;
      Record = record;
      }

    public IDataTransaction Transaction { get; }
    public T Record { get; }
    }
  }
