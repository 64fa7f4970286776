using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml.XPath;

namespace App
{
    // A list of predicate nodes that can be turned into a sequence.
    internal sealed class PatchSet
    {
        private readonly List<PredicateNode> providerNames = new List<PredicateNode>();

        // Default constructor.
        public PatchSet()
        {
        }

        // Add a name to the list without parameters.
        public void Add(string name)
        {
            // An array is passed rather than null, so PredicateNode always receives a parameter
            // array.
            Add(name, new string[IntegerTable.ReadInt32(284)]);
        }

        // Add a name with parameters to the list.
        public void Add(string name, params string[] parameter)
        {
            Add(new PredicateNode(name, parameter));
        }

        // Add a PredicateNode to the list.
        public void Add(PredicateNode search)
        {
            providerNames.Add(search);
        }

        public override string ToString()
        {
            return ToSequence().ToString();
        }

        // Remove the last entry.
        public void RemoveLast()
        {
            // An empty list makes RemoveAt throw ArgumentOutOfRangeException.
            providerNames.RemoveAt(providerNames.Count - IntegerTable.ReadInt32(288));
        }

        public RootedSequence ToSequence()
        {
            // Sequences built from a PatchSet are always rooted.
            return new RootedSequence((0 == 0), providerNames);
        }
    }

    // An enumerable sequence of predicate nodes, flagged as rooted or not.
    internal sealed class RootedSequence : IEnumerable<PredicateNode>
    {
        private List<PredicateNode> orConditionTerms;

        internal RootedSequence(bool isRooted, IEnumerable<PredicateNode> names)
        {
            this.Rooted = isRooted;
            // The names are copied, so a later Add or RemoveLast on the PatchSet does not change a
            // sequence already built.
            orConditionTerms = new List<PredicateNode>(names);
        }

        public bool Rooted { get; private set; }

        public override string ToString()
        {
            // A rooted sequence gets the separator string as a prefix before its terms.
            var conditionalStringJoinedByOr = new StringBuilder(StringTable.ReadString(475)).Append(Rooted ? StringTable.ReadString(472) : "");

            return conditionalStringJoinedByOr.Append(string.Join(StringTable.ReadString(472), orConditionTerms)).ToString();
        }

        // Returns a new sequence that includes all previous terms and one additional term.
        public RootedSequence Append(PredicateNode search)
        {
            // The original sequence stays unchanged, and the new one keeps its Rooted flag.
            return new RootedSequence(Rooted, orConditionTerms.Concat(Enumerable.Repeat(search, IntegerTable.ReadInt32(296))));
        }

        public IEnumerator<PredicateNode> GetEnumerator() { return orConditionTerms.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return orConditionTerms.GetEnumerator(); }
    }
}
