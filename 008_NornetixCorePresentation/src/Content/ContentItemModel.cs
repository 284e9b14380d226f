/*
 * Wraps a content item in a self-progress model whose changes are written back to the item and
 * saved through a callback. The constructor picks a stepping strategy from the item type. It then
 * seeds the model with the item's stored progress, treating null as 0.
 */
namespace Nornetix.Core.Presentation.Content;

using System;
using Common;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.Data.Common;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;

public sealed class ContentItemModel
{
    private readonly ProgressSavedSyncCallback _saveCallback;
    
    public ContentItemModel(
        ContentItem info,
        ProgressSavedSyncCallback saveCallback,
        ProgressSavedSyncCallback postSaveCallback = null,
        string disableReason = null
    )
    {
        ItemInfo = info;
        _saveCallback = saveCallback;
        
        // The item is updated before the save callback is awaited. If the save throws, the
        // previous value is restored and the exception is rethrown. The post-save callback runs in
        // finally, so it fires after success and failure alike, with the attempted value, and it
        // is not awaited.
        SelfProgress = new SelfProgressModel(GetIterator(info), async (value, ct) =>
        {
            var oldvalue = ItemInfo.SelfProgress;
            try
            {
                ItemInfo.SelfProgress = value;
                await _saveCallback(ItemInfo.ContentId, value, ct);
            }
            catch (Exception)
            {
                ItemInfo.SelfProgress = oldvalue;
                throw;
            }
            finally
            {
                postSaveCallback?.Invoke(ItemInfo.ContentId, value, ct);
            }
        })
        {
            // Any non-empty reason disables the model, and the same reason is later shown when the
            // user tries to step.
            Disabled = !string.IsNullOrEmpty(disableReason),
            DisableReason = disableReason,
        };
        
        SelfProgress.SetValue(info.SelfProgress ?? 0);
    }

    public ContentItem ItemInfo { get; }
    
    public SelfProgressModel SelfProgress { get; }

    private static IProgressValueIterator GetIterator(ContentItem item)
    {
        var type = item.ContentId.ItemType;

        // Case and TechniqueGuide items get an iterator that returns the value unchanged, so
        // stepping never moves their progress; other types step by 20.
        if (type == ItemType.Case || type == ItemType.TechniqueGuide)
        {
            return new FixedProgressValueIterator();
        }
        
        return new StandardProgressValueIterator();
    }
}
