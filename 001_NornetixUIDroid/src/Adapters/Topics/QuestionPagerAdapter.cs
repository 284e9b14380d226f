/*
 * Pages through a topic's questions with ViewPager2, one fragment per question, created from its
 * identifier. Item ids are question identifiers rather than positions, and ContainsItem checks
 * them against the view model, so the pager can tell which question fragments still belong after
 * the list changes.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.UI.Droid.Adapters.Topics;

public class QuestionPagerAdapter : FragmentStateAdapter
{
    private readonly TopicQuestionsViewModel questions;

    public QuestionPagerAdapter(Fragment fragment, TopicQuestionsViewModel questions)
        : base(fragment)
    {
        this.questions = questions;
    } 

    public override int ItemCount
    {
        get { return questions.Count; }
    }

    public override long GetItemId(int position)
    {
        return questions.QuestionAt(position).Identifier;
    }

    public override bool ContainsItem(long itemId)
    {
        return questions.HasQuestion((int)itemId);
    }

    public override Fragment CreateFragment(int position)
    {
        return Fragments.Topics.TopicQuestionFragment.Create(questions.QuestionAt(position).Identifier);
    }
}
