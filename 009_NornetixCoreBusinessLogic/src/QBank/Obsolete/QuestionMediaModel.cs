/*
 * Base view model holding a media name and link. The image and video models fill these in their
 * constructors.
 */
using Nornetix.Core.Data.QBank;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.QBank.Lookup;
using Nornetix.Core.Data;
using Nornetix.Core.BusinessLogic;
using System;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete
{
	public class QuestionMediaModel : Model
	{
        #region Data properties

        public string Name { get; set; }
        public string Link { get; set; }

		#endregion
	}
}
