/*
 * Stores a percentage as a fraction, so 75% is held as 0.75. It can be built from a fraction, a
 * whole number out of 100, or a current and total, and it renders as whole-number text.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

public struct Percentage
{
    public float Value { get; }
    
    public int From0To100Value => (int) (Value * 100);

    public Percentage(float value)
    {
        Value = value;
    }

    /// <summary>
    /// An int argument picks this overload, so new Percentage(5) gives 0.05.
    /// </summary>
    public Percentage(int from0To100Value)
    {
        Value = from0To100Value / 100f;
    }

    public Percentage(long current, long total)
        : this((float?) current, (float?) total)
    {
    }

    public Percentage(int current, int total)
        : this((float?) current, (float?) total)
    {
    }

    public Percentage(double current, double total)
        : this((float?) current, (float?) total)
    {
    }

    /// <summary>
    /// Null inputs and totals within 0.0001 of zero give 0; otherwise 3 of 4, for example, gives
    /// 0.75.
    /// </summary>
    public Percentage(float? current, float? total)
    {
        if (current == null)
        {
            Value = 0;
            return;
        }

        if (total == null)
        {
            Value = 0;
            return;
        }

        if (Math.Abs(total.Value) < 0.0001)
        {
            Value = 0;
            return;
        }
            
        Value = current.Value / total.Value;
    }
    
    public string ToTwoDigitString() =>
        $"{(int) (Value * 100)}";

    public string ToPercentageFormattedString() =>
        $"{ToTwoDigitString()}%";

    public override string ToString() =>
        $"{Value}%";

    /// <summary>
    /// Clamps by the truncated whole value: 1.5 gives 150 and becomes 100, meaning 1.0, while -0.2
    /// becomes 0.
    /// </summary>
    public Percentage NormalizeFrom0To100()
    {
        if (From0To100Value < 0)
        {
            return new Percentage(0);
        }

        if (From0To100Value > 100)
        {
            return new Percentage(100);
        }

        return this;
    }
}
