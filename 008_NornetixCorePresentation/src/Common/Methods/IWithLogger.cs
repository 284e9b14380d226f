/*
 * Exposes a settable ILogger, so a logger can be assigned after construction.
 */
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods;

public interface IWithLogger
{
    ILogger Logger { get; set; }
}
