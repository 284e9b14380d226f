using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Content
{
}
