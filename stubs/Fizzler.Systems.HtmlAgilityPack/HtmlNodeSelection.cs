// Stand-in for the Fizzler.Systems.HtmlAgilityPack package, which the package registry here does
// not serve. It is this project's own small CSS selector engine over HtmlAgilityPack, covering only
// the selectors the analyzers use: type, #id, .class, [attr], [attr='v'], [attr^='v'], the
// descendant, '>' and '+' combinators, :first-child and :nth-child(n).
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace Fizzler.Systems.HtmlAgilityPack
{
    public static class HtmlNodeSelection
    {
        public static HtmlNode QuerySelector(this HtmlNode node, string selector)
        {
            return node.QuerySelectorAll(selector).FirstOrDefault();
        }

        /// <summary>
        /// Matches among the node's descendants, in document order. Every part of the selector
        /// is matched inside the node.
        /// </summary>
        public static IEnumerable<HtmlNode> QuerySelectorAll(this HtmlNode node, string selector)
        {
            IEnumerable<HtmlNode> current = new[] { node };
            char combinator = ' ';
            int i = 0;
            while (i < selector.Length)
            {
                char c = selector[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '>' || c == '+') { combinator = c; i++; continue; }

                int start = i;
                for (char quote = '\0'; i < selector.Length; i++)
                {
                    c = selector[i];
                    if (quote != '\0') { if (c == quote) quote = '\0'; }
                    else if (c == '\'' || c == '"') quote = c;
                    else if (char.IsWhiteSpace(c) || c == '>' || c == '+') break;
                }
                string compound = selector.Substring(start, i - start);
                current = Step(current, combinator).Where(o => Matches(o, compound)).Distinct().ToList();
                combinator = ' ';
            }
            var found = new HashSet<HtmlNode>(current);
            return node.Descendants().Where(found.Contains).ToList();
        }

        private static IEnumerable<HtmlNode> Step(IEnumerable<HtmlNode> nodes, char combinator)
        {
            switch (combinator)
            {
                case '>': return nodes.SelectMany(o => o.ChildNodes);
                case '+': return nodes.Select(NextElement).Where(o => o != null);
                default: return nodes.SelectMany(o => o.Descendants());
            }
        }

        private static HtmlNode NextElement(HtmlNode node)
        {
            var next = node.NextSibling;
            while (next != null && next.NodeType != HtmlNodeType.Element) next = next.NextSibling;
            return next;
        }

        private static bool Matches(HtmlNode node, string compound)
        {
            if (node.NodeType != HtmlNodeType.Element) return false;
            int i = 0;
            string tag = ReadName(compound, ref i);
            if (tag.Length > 0 && tag != "*" && !tag.Equals(node.Name, StringComparison.OrdinalIgnoreCase)) return false;
            while (i < compound.Length)
            {
                char kind = compound[i++];
                if (kind == '[')
                {
                    int end = compound.IndexOf(']', i);
                    if (!MatchesAttribute(node, compound.Substring(i, end - i))) return false;
                    i = end + 1;
                    continue;
                }
                string name = ReadName(compound, ref i);
                if (kind == '#' && node.GetAttributeValue("id", null) != name) return false;
                if (kind == '.' && !node.GetAttributeValue("class", "").Split(' ', '\t', '\r', '\n').Contains(name)) return false;
                if (kind == ':' && !MatchesPseudo(node, name, compound, ref i)) return false;
            }
            return true;
        }

        private static string ReadName(string text, ref int i)
        {
            int start = i;
            while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '-' || text[i] == '_' || text[i] == '*')) i++;
            return text.Substring(start, i - start);
        }

        private static bool MatchesAttribute(HtmlNode node, string condition)
        {
            int op = condition.IndexOf('=');
            if (op < 0) return node.Attributes[condition.Trim()] != null;
            bool prefix = op > 0 && condition[op - 1] == '^';
            // A condition such as [attr*='v'] or [attr$='v'] is read here as an attribute
            // literally named attr* or attr$, so it matches nothing, whereas Fizzler supports the
            // *=, $=, ~= and |= operators.
            string name = condition.Substring(0, prefix ? op - 1 : op).Trim();
            string value = condition.Substring(op + 1).Trim().Trim('\'', '"');
            var attribute = node.Attributes[name];
            if (attribute == null) return false;
            return prefix ? attribute.Value.StartsWith(value, StringComparison.Ordinal) : attribute.Value == value;
        }

        private static bool MatchesPseudo(HtmlNode node, string name, string compound, ref int i)
        {
            int position = 1;
            for (var o = node.PreviousSibling; o != null; o = o.PreviousSibling)
            {
                if (o.NodeType == HtmlNodeType.Element) position++;
            }
            if (name == "first-child") return position == 1;
            if (name == "nth-child")
            {
                int end = compound.IndexOf(')', i);
                // Only a plain number is accepted here: an an+b form such as 2n+1 makes int.Parse
                // throw, whereas Fizzler accepts it.
                int n = int.Parse(compound.Substring(i + 1, end - i - 1).Trim());
                i = end + 1;
                return position == n;
            }
            // Any other pseudo-class, :last-child for one, throws NotSupportedException here,
            // though Fizzler supports it.
            throw new NotSupportedException(":" + name);
        }
    }
}
