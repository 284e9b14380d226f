using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evalmaster;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
}
