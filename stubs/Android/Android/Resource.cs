// Stand-in of Android for this project: Android.Resource, the framework's own resource ids (android.R).
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            /// <summary>
            /// Only a few of android.R's ids are defined here.
            /// </summary>
            public const int Background = 0x01020000;
            public const int Content = 0x01020002;
            public const int List = 0x0102000a;
            public const int Progress = 0x0102000d;
            public const int SecondaryProgress = 0x0102000f;
            public const int Text1 = 0x01020014;
            public const int Home = 0x0102002c;
        }

        public sealed partial class Attribute
        {
            public const int Gravity = 0x010100af;
            public const int StateEnabled = 0x0101009e;
            public const int StateChecked = 0x010100a0;
            public const int StatePressed = 0x010100a7;
            public const int ProgressBarStyleHorizontal = 0x01010078;
            public const int SelectableItemBackground = 0x0101030e;
        }

        public sealed partial class Integer
        {
            public const int ConfigShortAnimTime = 0x010e0000;
            public const int ConfigMediumAnimTime = 0x010e0001;
        }

        public sealed partial class Style
        {
            public const int WidgetProgressBarHorizontal = 0x01030078;
        }
    }
}
