/*
 * Builds the display tree for an event's sponsorship. Each tier with sponsors becomes an expanded
 * tier node, with a grey spacer between consecutive tiers; each sponsor under it becomes an
 * expanded header node followed by a spacer; under a sponsor go optional location and description
 * nodes and two optional person lists. The integer constants are what each node's NodeType carries
 * so the view can pick a layout per node. Helpers that return IEnumerable yield zero or one node,
 * so optional sections simply drop out.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Presentation.Events;

public class SponsorsTree
{
    // Node
    public const int TypeSponsorTier = 1;
    public const int PracticeHeaderType = 2;
    public const int PracticeLocationType = 3;
    public const int PracticeDescriptionType = 4;
    public const int PersonListType = 5;
    public const int PersonType = 6;
    public const int SpacerType = 7;

    public static Tree Build(Sponsorship data)
    {
        var tree = new Tree();

        // Null data or null Tiers both give an empty tree.
        var tiers = data?.Tiers ?? Array.Empty<SponsorTier>();
        foreach (var tier in tiers)
        {
            // Tiers with no sponsors add neither a node nor a spacer.
            if (tier.Sponsors == null || tier.Sponsors.Count == 0)
            {
                continue;
            }

            // A spacer only precedes a tier that is not first: three non-empty tiers give tier,
            // spacer, tier, spacer, tier.
            if (tree.Children.Count > 0)
            {
                // Add an empty spacer between tiers
                tree.Children.Add(SpacerNode(8, "#EFEFF4"));
            }

            tree.Children.Add(Tier(tier));
        }

        return tree;

        Node Tier(SponsorTier tier)
        {
            var result = new Node
            {
                NodeType = TypeSponsorTier,
                Data = tier,
                Expanded = true
            };

            // Every sponsor, the last one included, is followed by a 28-high spacer.
            foreach (var sponsor in tier.Sponsors)
            {
                result.Children.Add(Sponsor(sponsor));
                result.Children.Add(SpacerNode(28));
            }

            return result;
        }

        Node Sponsor(Sponsor sponsor)
        {
            var result = new Node
            {
                NodeType = PracticeHeaderType,
                Data = sponsor,
                Expanded = true
            };

            // Order here is the display order: location, description, surgeons, representatives.
            result.Children.Add(PracticeLocations(sponsor));
            result.Children.Add(PracticeDescriptions(sponsor));
            result.Children.Add(Persons("CONSULTING SURGEONS", sponsor.ConsultingSurgeons));
            result.Children.Add(Persons("COMPANY REPRESENTATIVES", sponsor.IndustryRepresentatives));

            return result;
        }
    }

    /// <summary>
    /// Null or empty color gives a default Color, so only the height matters.
    /// </summary>
    internal static Node SpacerNode(float height, string color = null)
    {
        return new Node
        {
            NodeType = SpacerType,
            Data = new Spacer(
                height,
                string.IsNullOrEmpty(color)
                    ? default
                    : Color.FromHexString(color))
        };
    }

    internal static IEnumerable<Node> PracticeLocations(Sponsor sponsor)
    {
        // A null Location or an empty address both skip the location node.
        if (string.IsNullOrEmpty(sponsor.Location?.Address))
        {
            yield break;
        }

        yield return new Node
        {
            NodeType = PracticeLocationType,
            Data = sponsor
        };
    }

    internal static IEnumerable<Node> PracticeDescriptions(Sponsor sponsor)
    {
        if (string.IsNullOrEmpty(sponsor.Description))
        {
            yield break;
        }

        yield return new Node
        {
            NodeType = PracticeDescriptionType,
            Data = sponsor
        };
    }

    internal static IEnumerable<Node> Persons(string name, IList<UserInfo> persons)
    {
        // An empty list yields no heading, so a sponsor without representatives shows no empty
        // section.
        if (persons.Count == 0)
        {
            yield break;
        }

        // The node's Data is the heading text itself.
        var list = new Node
        {
            NodeType = PersonListType,
            Data = name,
            Expanded = true
        };

        list.Children.Add(
            persons.Select(person => Person(person)));

        yield return list;
    }

    internal static Node Person(UserInfo person)
    {
        return new Node
        {
            NodeType = PersonType,
            Data = person
        };
    }

    public class Spacer
    {
        public Spacer()
        {

        }
        public Spacer(float height, Color color)
        {
            Height = height;
            Color = color;
        }
        public float Height { get; set; }
        public Color Color { get; set; }
    }
}
