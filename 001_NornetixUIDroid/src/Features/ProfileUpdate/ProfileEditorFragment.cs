using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Settings;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The frame of Update Profile's editors, which Update Profile presents as modals: a header with
/// the editor's title and close, its fields, and its save button. The editor closes through its
/// modal handle, which ends this screen.
/// </summary>
public abstract class ProfileEditorFragment<T> : BaseViewModelFragment2<T>, INavigationItemHost where T : ViewModel, IModalViewModel
{
    private VerticalStackView fields;

    public NavigationItem NavigationItem { get; } = new();

    protected abstract string EditorTitle { get; }

    protected abstract ICommand Close { get; }

    /// <summary>
    /// The save command; an editor with none (the hospital search saves from its rows) shows no
    /// button.
    /// </summary>
    protected abstract ICommand Save { get; }

    protected virtual string SaveTitle => Localizer.Localize("Save");

    protected abstract IEnumerable<View> Fields();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        CurrentContext.Capture(Context);
        ReactiveContext.Capture(Subscriptions);
        ViewModel.ModalHandle ??= new ActionModalHandle(() => Activity?.Finish());

        var footer = new LinearLayout(Context) { Orientation = Orientation.Vertical };
        if (Save != null)
        {
            var save = new Button(Context) { Text = SaveTitle };
            save.Click += (sender, args) => Save.Execute(null);
            footer.AddView(save);
        }

        return new ScreenLayout(Context)
        {
            Header = new DialogHeaderView(Context, Subscriptions, () => Close.Execute(null)) { Title = EditorTitle },
            Body = new ScrollLayout(Context)
            {
                Item = fields = new VerticalStackView(Context)
                {
                    Spacing = 16.Dp(),
                    Items = Fields().Where(x => x != null).ToArray()
                }
            },
            Footer = footer
        };
    }

    /// <summary>
    /// Makes the fields again, for editors whose fields come with their loaded dictionaries.
    /// </summary>
    protected void ShowFields()
    {
        fields.RemoveAllViews();
        fields.Items = Fields().Where(x => x != null).ToArray();
    }

    protected View Text(FieldViewModel<string> field, string title = null) =>
        field == null ? null : UIHelper.CreateEditTextWithCustomDescription(Context, field, title ?? field.Title, FormItemStyle.OptionalInput, Subscriptions);

    protected View Choice<TItem>(SelectFieldViewModel<TItem> field, string title) =>
        field == null ? null : UIHelper.CreateDropDownWithCustomDescription(Context, Activity, field, title, FormItemStyle.OptionalInput, Subscriptions);
}
