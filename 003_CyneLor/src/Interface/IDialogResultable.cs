/*
 * Lets a dialog's view model ask to be closed and hand back a result, which may be null.
 */
using System;

namespace CyneLor.Interface
{
    public interface IDialogResultable<TResult>
    {
        event Action<TResult?>? RequestCloseWithResult;
    }
}
