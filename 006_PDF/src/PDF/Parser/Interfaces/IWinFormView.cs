/*
 * Form view for Windows that exposes its ControllerBase controller.
 */
using LorleVel;

namespace PDF.Parser.Interfaces
{
    public interface IWinFormView : IFormView
    {
        ControllerBase Controller { get; }
    }
}
