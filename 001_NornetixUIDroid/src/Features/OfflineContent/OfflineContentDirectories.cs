/*
 * Supplies the offline content app directory as the user's documents folder path from
 * Environment.GetFolderPath.
 */
using System;
using Nornetix.Core.BusinessLogic.OfflineContent;

namespace Nornetix.UI.Droid.Features.OfflineContent
{
    public class OfflineContentDirectories : BaseOfflineContentDirectories
    {
        public override string AppDirectory => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    }
}
