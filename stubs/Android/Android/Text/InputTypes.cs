// Stand-in of Android for this project: android.text.InputType's flags.
namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        NumberFlagSigned = 0x1000,
        NumberFlagDecimal = 0x2000,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        TextVariationVisiblePassword = 0x90,
        TextVariationUri = 0x10,
        TextFlagCapSentences = 0x4000,
        TextFlagCapWords = 0x2000,
        TextFlagMultiLine = 0x20000,
        TextFlagNoSuggestions = 0x80000,
    }
}
