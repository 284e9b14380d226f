/*
 * Turns a FlashCardContract from the data namespace into the FlashCard model through an extension
 * method, so callers can write contract.AsFlashCard().
 */
using Nornetix.Core.BusinessLogic.FlashCards.Models;
using Nornetix.Core.Data.Topics;
namespace Nornetix.Core.BusinessLogic.Mapping
{
    public static class FlashCardConverter
    {

        /// <summary>
        /// Each of the fourteen FlashCard properties is set from the contract member of the same
        /// name, and no value is checked or changed on the way.
        /// </summary>
        public static FlashCard AsFlashCard(this FlashCardContract contract) =>
            new()
            {
                FlashCardId = contract.FlashCardId,
                TopicBulletId = contract.TopicBulletId,
                CheckedBulletsIdList = contract.CheckedBulletsIdList,
                UnCheckedBulletsIdsList = contract.UnCheckedBulletsIdsList,
                FlashCardSourceName = contract.FlashCardSourceName,
                ComplexityId = contract.ComplexityId,
                TopicSubspecialty = contract.TopicSubspecialty,
                TopicField = contract.TopicField,
                TopicChapter = contract.TopicChapter,
                TopicTitle = contract.TopicTitle,
                TopicBulletSectionTitle = contract.TopicBulletSectionTitle,
                TopicBulletSectionB1Title = contract.TopicBulletSectionB1Title,
                ContentUrl = contract.ContentUrl,
                Question = contract.Question
            };
    }
}
