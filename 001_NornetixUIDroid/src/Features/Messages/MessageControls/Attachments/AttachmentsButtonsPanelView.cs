using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments;

/// <summary>
/// A row of 40 dp icon buttons, one for each kind of attachment the editor can add, in the order of
/// its Buttons. Each follows its button's enabled state and visibility; the evidence button, which
/// has no action of its own, opens the PubMed search and attaches each article inserted.
/// </summary>
public class AttachmentsButtonsPanelView : HorizontalStackView
{
    public AttachmentsButtonsPanelView(
        [NotNull] Context context,
        AttachmentsEditorViewModel attachments,
        CompositeDisposable subscriptions) : base(context)
    {
        Spacing = 8.Dp();

        Items = attachments.Buttons
            .Select(button => (View)new IconView(context, IconFor(attachments, button), 24)
                .ApplyStyle(ButtonStyle.AttachmentIcon)
                .BindWith(button, subscriptions)
                .Make(icon =>
                {
                    icon.BindVisibility(button.IsVisible.ObserveOnMainThread(), subscriptions);
                    // The stack sizes its items to themselves; the minimum keeps each a 40 dp square.
                    icon.SetMinimumWidth(40.Dp().Px);
                    icon.SetMinimumHeight(40.Dp().Px);

                    if (button == attachments.AddEvidenceButton)
                    {
                        icon.ObserveClick()
                            .Where(_ => button.IsEnabled.Value)
                            .Subscribe(_ => icon.ObserveSearchingForPubmedArticle()
                                .Where(x => x.Item1)
                                .SelectMany(x => x.Item2)
                                .ObserveOnMainThread()
                                .Subscribe(article => attachments.AttachEvidence(article.PubmedId))
                                .InScopeOf(subscriptions))
                            .InScopeOf(subscriptions);
                    }
                }))
            .ToList();
    }

    private static int IconFor(AttachmentsEditorViewModel attachments, ButtonViewModel button)
    {
        if (button == attachments.AddEvidenceButton) return Resource.Drawable.Icons_Evidence__colorable_;
        if (button == attachments.AddPollButton) return Resource.Drawable.Icons_Poll__colorable_;
        if (button == attachments.AddVideoButton) return Resource.Drawable.Icons_Video__colorable_;
        if (button == attachments.AddImageButton) return Resource.Drawable.Icons_Image__colorable_;
        return Resource.Drawable.Icons_Case__colorable_;
    }
}
