/*
 * A message is a list of DesSegment values, each holding an integer key, a Style and content, plus
 * one-letter type codes.
 */
using System.Collections.Generic;

namespace Obvono.Shared
{
    public class ComplexMsg : List<DesSegment>
    {
        public const string Text = "t";
        public const string Pic = "p";
        public const string Hyperlink = "h";
    }


    public struct DesSegment
    {
        public int Key { get; set; }

        public Style Style { get; set; }

        public string Content { get; set; }
    }

    public class Style
    {

    }
}
