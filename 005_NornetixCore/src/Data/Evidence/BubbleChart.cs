/*
 * Collects bubbles in seven lists split by bias and by for or against, along with the size bounds,
 * key sizes, a total size and two EFootPrint strings used for display.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Evidence;

public class BubbleChart
{
    /// <summary>
    /// Public fields, not properties, each set to an empty list with target-typed new, so they are
    /// non-null unless reassigned.
    /// </summary>
    public List<Bubble> BiasedBubbles = new();

    public List<Bubble> NotBiasedBubbles = new();

    public List<Bubble> NotVotedBubbles = new();

    public List<Bubble> BiasedBubblesFor = new();

    public List<Bubble> NotBiasedBubblesFor = new();

    public List<Bubble> BiasedBubblesAgainst = new();

    public List<Bubble> NotBiasedBubblesAgainst = new();

    public double BubbleMinSize { get; set; }

    public double BubbleMaxSize { get; set; }

    /// <summary>
    /// Has no initializer and stays null until assigned, unlike the lists and strings in this
    /// class.
    /// </summary>
    public double[] KeySizes { get; set; }

    public int TotalSize { get; set; }

    public string EFootPrintValueFor = string.Empty;

    public string EFootPrintValueAgainst = string.Empty;
}
