/*
 * Turns an abstract whose lines are separate XML elements into styled text with bold section
 * labels. ParseAbstract splits on CRLF and reads each line's Label attribute and leading text.
 * CreateAbstractText joins each element's label and text and bolds every label range; the string
 * overload chains the two.
 */
using Android.Text;
using Android.Text.Style;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Nornetix.UI.Droid.Helpers
{
    public class AbstractHelper
    {
        public class AbstractElement
        {
            public string Label { get; set; }

            public string Text { get; set; }
        }

        public static List<AbstractElement> ParseAbstract(string rawAbstract)
        {
            List<AbstractElement> riList = new List<AbstractElement>();

            // Select defers parsing, so a malformed line throws inside the ToList below, not here.
            var elements = Regex.Split(rawAbstract, "\r\n").Select(s => XElement.Parse(s));

            try
            {
                elements = elements.ToList();
            }
            catch
            {
                // If any line fails to parse, the whole raw string becomes one unlabeled element.
                return new List<AbstractElement>()
                {
                    new AbstractElement() { Label = null, Text = rawAbstract }
                };
            }

            foreach (var element in elements)
            {
                XAttribute labelAtrr = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "Label");
                // A Label attribute of "Aim" becomes the prefix "Aim: "; without the attribute the
                // label is null.
                string label = labelAtrr != null ? string.Format("{0}: ", labelAtrr.Value) : null;
                // Only the first child node is taken as text, and only when it is text (an empty
                // element or one that begins with markup gives none); each element ends with a
                // line break.
                string text = (element.FirstNode as XText)?.Value + "\r\n";

                riList.Add(new AbstractElement() { Label = label, Text = text });
            }

            return riList;
        }

        public static SpannableString CreateAbstractText(List<AbstractElement> elements)
        {
            // A null label concatenates as empty, so unlabeled elements contribute only their
            // text.
            SpannableString abstractText = new SpannableString(string.Join("", elements.Select(e => e.Label+e.Text)));

            // Running offset into the joined string. For example, elements ("Aim: ", "x\r\n") and
            // (null, "y\r\n") give "Aim: x\r\ny\r\n", bold over 0 to 5, and the offset then
            // reaches 8.
            int lastLabelEnd = 0;
            foreach (var element in elements)
            {
                if (element.Label != null && element.Label.Length > 0)
                {
                    abstractText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), lastLabelEnd, lastLabelEnd + element.Label.Length, SpanTypes.ExclusiveExclusive);
                    lastLabelEnd += element.Label.Length;
                }

                lastLabelEnd += element.Text.Length;
            }

            return abstractText;
        }

        public static SpannableString CreateAbstractText(string rawAbstract)
        {
            return CreateAbstractText(ParseAbstract(rawAbstract));
        }
    }
}
