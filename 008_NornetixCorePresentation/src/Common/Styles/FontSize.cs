/*
 * Named type-size steps as static int fields; styles write the class name out in full because
 * their own FontSize property hides it.
 */
namespace Nornetix.Core.Presentation.Common.Styles;

public class FontSize
{
    public FontSize()
    {
    }

    public static readonly int XXL = 32;
    public static readonly int XL = 24;
    public static readonly int L = 18;
    public static readonly int M = 16;
    public static readonly int S = 13;
    public static readonly int XS = 9;
}   
