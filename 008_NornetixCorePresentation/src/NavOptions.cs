/*
 * Options for a navigation call: the navigation type, whether to animate (true by default) and a
 * Launch flag. The factory methods cover the common combinations. Animated and Immediate variants
 * differ only in Animated, and no factory sets Launch, so it stays false.
 */
namespace Nornetix.Core.Presentation
{
    public class NavOptions
    {
        public NavigationType Type { get; set; }
        public bool Animated { get; set; } = true;
        public bool Launch { get; set; }

        public static NavOptions AnimatedPush()
        {
            return new NavOptions { Type = NavigationType.Push, Animated = true };
        }
        
        public static NavOptions AnimatedSet()
        {
            return new NavOptions
            {
                Type = NavigationType.Set,
                Animated = true
            };
        }
        
        public static NavOptions AnimatedPut()
        {
            return new NavOptions
            {
                Type = NavigationType.Put,
                Animated = true
            };
        }
        
        public static NavOptions ImmediateSet()
        {
            return new NavOptions
            {
                Type = NavigationType.Set,
                Animated = false
            };
        }
        
        public static NavOptions ImmediatePut()
        {
            return new NavOptions
            {
                Type = NavigationType.Put,
                Animated = false
            };
        }
    }
}
