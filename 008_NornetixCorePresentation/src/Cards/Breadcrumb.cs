/*
 * Builds a command that takes a breadcrumb position and opens the topics screen for that entry's
 * topic and bullet.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Presentation.Topics;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Cards
{
    public class Breadcrumb
    {
        public static IRelayCommand<int> CreateNavigateCommand(Func<IList<BreadcrumbItem>> breadcrumbs, INavigationService navigation)
        {
            return new RelayCommand<int>(index =>
            {
                // The list is read through the delegate each time the command runs, so the index
                // applies to whatever list it returns then.
                BreadcrumbItem item = breadcrumbs()[index];
                // Entries without a topic are ignored.
                if (item.Topic is not null)
                {
                    navigation.Push<TopicsBundleViewModel>(new TopicsBundleViewModel.Params
                    {
                        Topic = item.Topic,
                        TopicBulletId = item.Bullet
                    });
                }
            });
        }
    }
}
