/*
 * Related-question API whose Save completes at once; Data stays null until it is assigned.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class NotSupportedApiRelatedQuestion : IApiRelatedQuestion
    {
        public RelatedQuestion Data { get; set; } = null!;

        public IAsyncMethod Save() => IAsyncMethod.Create();
    }
}
