/*
 * Copies a question image's name and link into the shared media model.
 */
using System;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete
{
    public class QuestionImageModel : QuestionMediaModel
    {
        public QuestionImageModel(QuestionImage image) : base()
        {
            Name = image.Name;
            Link = image.Link;
        }
    }
}
