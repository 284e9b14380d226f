/*
 * Builds a fixed three-level tree from a CustomFilter's current values, reading them once at
 * construction. The roots are FilterGroups for General, Quality and Personal. Each root holds
 * FilterGroupSection nodes labelled with a FilterSection value, and each section holds a single
 * FilterItem with that section's values as content. Node types run -3 for groups, -2 for sections
 * and -1 for items, which lets tree code tell the levels apart. Items exposes the roots in the
 * order General, Quality, Personal.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;

public class CustomFilterModel
{
    /// <summary>
    /// A public field set only in the constructor; reassigning it raises no change notification.
    /// </summary>
    public IList<ITreeNode> Items;

    public CustomFilterModel(Models.Filters.CustomFilter customFilterParameters)
    {
        var subspecialtyFilter = new FilterItem(new BaseTreeNodeContent<string[]>(customFilterParameters.SubspecialtyNames));

        var subspecialty = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Subspecialty), new List<ITreeNode>()
            {
                subspecialtyFilter,
            });

        // Keeps only the keys of ImportanceNames, as an EvidenceTypeEnum array; the paired values
        // are not carried into the tree.
        var importanceFilter = new FilterItem(new BaseTreeNodeContent<Data.Evidence.EvidenceTypeEnum[]>(
        customFilterParameters.ImportanceNames.Select(n => n.Key).ToArray()));

        var importance = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Importance), new List<ITreeNode>()
            {
                importanceFilter,
            });

        var complexityFilter= new FilterItem(new BaseTreeNodeContent<Level[]>(
           customFilterParameters.ComplexityLevels));

        var complexity = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Complexity), new List<ITreeNode>()
            {
                complexityFilter,
            });

        var tierFilter = new FilterItem(new BaseTreeNodeContent<string[]>(customFilterParameters.TierNames));

        var tier = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Tier), new List<ITreeNode>()
            {
                tierFilter,
            });

        // General holds four sections in this order: subspecialty, importance, complexity, tier.
        var general = new FilterGroup(new BaseTreeNodeContent<FilterGroupItem>(FilterGroupItem.General),
                                          new List<ITreeNode>()
                                          {
                                              subspecialty,
                                              importance,
                                              complexity,
                                              tier,
                                          });

        // Unlike the array-valued items, the rating item carries a single int, MaxRating.
        var ratingFilter = new FilterItem(new BaseTreeNodeContent<int>(customFilterParameters.MaxRating));

        var rating = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Rating), new List<ITreeNode>()
            {
                ratingFilter,
            });

        // The date-range item has null content, so code reading NodeContent from items must handle
        // null; the tagged section below does the same.
        var dataRange = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.DateRange), new List<ITreeNode>()
            {
                new FilterItem(null)
            });

        var quality = new FilterGroup(new BaseTreeNodeContent<FilterGroupItem>(FilterGroupItem.Quality),
                                      new List<ITreeNode>()
                                      {
                                          rating,
                                          dataRange,
                                      });

        // Mastery values are carried as an int array.
        var maskValueFilter = new FilterItem(new BaseTreeNodeContent<int[]>(customFilterParameters.MasteryValues));

        var masteryValue = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Mastery), new List<ITreeNode>()
            {
                maskValueFilter,
            });

        var tagged = new FilterGroupSection(
            new BaseTreeNodeContent<FilterSection>(FilterSection.Tagged), new List<ITreeNode>()
            {
                new FilterItem(null)
            });

        var personal = new FilterGroup(new BaseTreeNodeContent<FilterGroupItem>(FilterGroupItem.Personal),
                                      new List<ITreeNode>()
                                      {
                                          masteryValue,
                                          tagged,
                                      });

        Items = new List<ITreeNode>() { general, quality, personal };
    }

}
