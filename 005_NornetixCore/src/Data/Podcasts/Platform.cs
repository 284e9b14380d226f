/*
 * Client platforms numbered from 1: web, iOS and Android.
 */
namespace Nornetix.Core.Data.Podcasts
{
    public enum Platform
    {
        Web = 1,
        iOS = 2,
        Android = 3
    }
}
