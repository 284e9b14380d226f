/*
 * Holds hex color strings as static read-only fields, one per test type plus a default.
 */
namespace Nornetix.Core.Presentation.QBank
{
    public class TestTypeColors
    {
        public static readonly string Milestone = "#72C260";
        public static readonly string Specialty = "#72AADE";
        public static readonly string CoreQuiz = "#CF797A";
        public static readonly string Custom = "#929290";
        public static readonly string SAE = "#526A90";
        public static readonly string Default = "#8596B3";
    }
}
