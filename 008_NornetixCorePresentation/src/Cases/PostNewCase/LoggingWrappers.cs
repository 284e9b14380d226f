/*
 * Wraps any editable collection in the logging decorator; the logger may be omitted, in which case
 * whatever SelfOrResolve returns for null is passed in.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public static class LoggingWrappers
{
    public static EditableCollectionLogging<T> WithLogging<T>(this IEditableCollection<T> self,
                                                               ILogger?                   logger = null)
    {
        return new EditableCollectionLogging<T>(self, logger.SelfOrResolve());
    }
}
