/*
 * Keyboard layout choice for input fields; Normal is first and is the default.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

public enum KeyboardStyle
{
    Normal,
    Numbers
}
