/*
 * Holds one chart bubble: x, y and z values, name, pmid and postid strings, evidence and Loe
 * values, and a flag for showing evidence.
 */
namespace Nornetix.Core.Data.Evidence;

public class Bubble
{
    public double x { get; set; }

    public double y { get; set; }

    public double z { get; set; }

    public string name { get; set; }

    public string pmid { get; set; }

    public string postid { get; set; }

    public double EvidenceValue { get; set; }

    public double LoeValue { get; set; }

    public bool CanShowEvidence { get; set; }
}
