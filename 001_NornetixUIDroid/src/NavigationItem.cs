using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.Views;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// What a hosted screen shows in its host's bar: title, subtitle, a title view, the bar colour.
    /// The host follows its changes.
    /// </summary>
    public class NavigationItem : INotifyPropertyChanged
    {
        private string title;
        private string subtitle;
        private View titleView;
        private Color backgrounColor;
        private bool withoutRightButton;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get => title; set => Set(ref title, value); }

        public string Subtitle { get => subtitle; set => Set(ref subtitle, value); }

        public View TitleView { get => titleView; set => Set(ref titleView, value); }

        public Color BackgrounColor { get => backgrounColor; set => Set(ref backgrounColor, value); }

        public bool WithoutRightButton { get => withoutRightButton; set => Set(ref withoutRightButton, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A screen that gives its host a NavigationItem.
    /// </summary>
    public interface INavigationItemHost
    {
        NavigationItem NavigationItem { get; }
    }
}
