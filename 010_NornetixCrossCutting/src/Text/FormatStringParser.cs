/*
 * Finds the numbered placeholders in a composite format string, such as "{0}" or "{1:N2}", by
 * feeding each character to a three-state machine. The state lambdas share the locals state,
 * paramStartIndex and entries, so each step reads what the previous one left. Each match is
 * returned in order of appearance with its text, position, length and parameter index.
 */
namespace Nornetix.CrossCutting.Text;

public class FormatStringParser
{
    public class ParamEntry
    {       
        public string Value {get; init;}        
        public int StartIndex {get; init;}        
        public int Length {get; init;}        
        public int ParameterIndex {get; init;}
    }




    static public IList<ParamEntry> Parse(string format)
    {
        if (format == null)
        {
            throw new ArgumentNullException(nameof(format));
        }

        var entries = new List<ParamEntry>();
        // 0 means outside a placeholder, 1 just after a '{', and 2 inside a placeholder that
        // started with a digit.
        var state = 0;
        var paramStartIndex = 0;

        var transitions = new Dictionary<int, Action<char, int>>()
            {
                {
                    0, (next, index) =>
                    {
                        if (next == '{')
                        {
                            state = 1;
                        }
                    }
                },
                {
                    1, (next, index) =>
                    {
                        // A second '{' makes "{{" an escaped brace; the else branch below also
                        // resets to 0, so "{{0}" yields no entry.
                        if (next == '{')
                        {
                            state = 0;
                        }

                        // Is a digit
                        if (char.IsDigit(next))
                        {
                            // Points back at the opening brace: for "a{0}b" the digit at index 2
                            // gives a start of 1.
                            paramStartIndex = index - 1;
                            state = 2;
                        }
                        else
                        {
                            state = 0;
                        }
                    }
                },
                {
                    2, (next, index) =>
                    {
                        if (next == '}')
                        {
                            // Includes both braces: for "a{0}b" the '}' at index 3 gives
                            // Substring(1, 3), which is "{0}".
                            var str = format.Substring(paramStartIndex, index - paramStartIndex + 1);
                            // The braces are stripped and an alignment (",5") or format (":N2")
                            // after the index is cut off before parsing; int.Parse throws if the
                            // index is not an integer that fits in an int.
                            var paramIndex = int.Parse(str.Substring(1, str.Length - 2).Split(',', ':')[0]);

                            var entry = new ParamEntry
                            {
                                StartIndex = paramStartIndex,
                                Length = index - paramStartIndex + 1,
                                Value = str,
                                ParameterIndex = paramIndex
                            };

                            entries.Add(entry);

                            state = 0;
                        }
                    }
                }
            };

        for (var i = 0; i < format.Length; i++)
        {
            var c = format[i];

            transitions[state]?.Invoke(c, i);
        }

        // A placeholder still open at the end, such as "x{0", is dropped because no '}' arrives in
        // state 2.
        return entries;
    }
}
