/*
 * Disposable view contract offering show, dialog, show-for-result and close operations.
 */
using System;

namespace LorleVel
{
    public interface IViewBase : IDisposable
    {
        void Show();

        bool ShowDlg();

        void ShowForResult(object context, int request);

        void Close();
    }
}
