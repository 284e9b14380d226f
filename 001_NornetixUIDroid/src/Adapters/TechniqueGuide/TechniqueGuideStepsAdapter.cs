/*
 * A ListView adapter that inflates a skill substep row for each step and binds it through a
 * SkillStepViewHolder cached in the row's Tag, reusing recycled rows. Subclasses can override
 * GetStep and GetShowFacultyMseGetMse to change what each row receives. HideViews collapses every
 * row at once.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.Core.Content;
using Android.Widget;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.UI.Droid.Adapters.TechniqueGuide.Procedure;

namespace Nornetix.UI.Droid.Adapters.TechniqueGuide;

public class TechniqueGuideStepsAdapter<T> : BaseAdapter
    where T : IStep
{
    private IList<T> steps;

    public bool HideViews { get; set; }

    public override int Count
    {
        get { return steps.Count; }
    }

    public TechniqueGuideStepsAdapter()
    {
        steps = new List<T>();
    }

    public TechniqueGuideStepsAdapter(IList<T> steps)
    {
        this.steps = steps;
    }

    public override Java.Lang.Object GetItem(int position)
    {
        // Returns the position itself rather than the step; rows get their step through GetStep.
        return position;
    }

    public override long GetItemId(int position)
    {
        return position;
    }

    protected virtual T GetStep(int position)
    {
        return steps[position];
    }

    /// <summary>
    /// Null by default; a subclass overrides it to give every row a skill view model.
    /// </summary>
    protected virtual SkillViewModel GetShowFacultyMseGetMse => null;

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
        if (convertView == null)
        {
            convertView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.skill_substep, parent, false);
        }

        // A recycled row already carries its holder in Tag, so only fresh rows create one.
        var vh = convertView.Tag as SkillStepViewHolder;
        if (vh == null)
        {
            vh = new SkillStepViewHolder(convertView);
            convertView.Tag = vh;
        }

        vh.Update(GetStep(position), GetShowFacultyMseGetMse);

        // Set on every bind so a recycled row never keeps a previous visibility.
        convertView.Visibility = HideViews
            ? ViewStates.Gone
            : ViewStates.Visible;

        return convertView;
    }
}
