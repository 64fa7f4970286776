using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public abstract class Rule
    {
        /// <summary>
        /// Indicates whether the rule selects entries itself when resolved.
        /// </summary>
        public abstract bool IsStatic { get; }

        /// <summary>
        /// Subclasses select the entries that the rule resolves to from the given source.
        /// </summary>
        /// <param name="source"></param>
        /// <returns>The sequence of entries that should be selected</returns>
        public abstract IEnumerable<IMetric> Resolve(SpatialIndex source);

        /// <summary>
        /// Subclasses evaluate if the item matches the rule.
        /// A composite implementation will evaluate to true if any rule in the composite evaluates to true
        /// A chained implementation will evaluate to true if all rules in the chain evaluate to true
        /// </summary>
        /// <param name="item">The item to evaluate.</param>
        /// <returns>
        /// True if the item should be considered part of the set of entries represented by this rule.
        /// False if the item should not be considered part of the set of entries represented by this rule
        /// </returns>
        public abstract bool Matches(IMetric item);

        /// <summary>
        /// Factory method for creating <see cref="PredicateRule"/>s that match defined items.
        /// </summary>
        public static Rule WhenDefined()
        {
            // Only items carrying the delimited value are compared by identifier; every other item
            // gets the same constant-driven result.
            return new PredicateRule(
                item => CommonExtensions.HasDelimitedValue(item, StringTable.Get(11503))
                    ? GuidComparer.AreEqual(StaticHolder68.Invoke(MetricProvider.Get(item)), KnownFormats.TertiaryId)
                    : Constants.Get(5008) != 0);
        }

        /// <summary>
        /// Factory method for creating <see cref="PredicateRule"/>s that match undefined items.
        /// </summary>
        public static Rule WhenUndefined()
        {
            return new PredicateRule(item => Constants.Get(5012) != 0);
        }

        /// <summary>
        /// Factory method for creating <see cref="CellFilter"/>s.
        /// </summary>
        public static Rule FromSource(Cell cell)
        {
            return new CellFilter(cell);
        }

        /// <summary>
        /// Factory method for creating <see cref="PredicateRule"/>s that look items up in a collection.
        /// </summary>
        public static Rule FromPredicate(IItemCollection predicate)
        {
            // The collection is captured, so later changes to it change what this rule matches.
            return new PredicateRule(item => predicate.Find(MetricName.Read(item)).HasPrimary);
        }

        /// <summary>
        /// Factory method for creating <see cref="AllRule"/>s.
        /// </summary>
        public static Rule All(params Rule[] rules)
        {
            return new AllRule(rules);
        }

        /// <summary>
        /// Factory method for creating <see cref="AnyRule"/>s.
        /// </summary>
        public static Rule Any(params Rule[] rules)
        {
            return new AnyRule(rules);
        }

        /// <summary>
        /// Factory method for creating <see cref="PredicateRule"/>s that match items without content.
        /// </summary>
        public static Rule WhenNothing()
        {
            return new PredicateRule(item => (MetricSuppressed.Get(item) ? 1 : 0) == Constants.Get(5016));
        }

        /// <summary>
        /// Factory method for creating <see cref="PredicateRule"/>s that match items by name.
        /// </summary>
        public static Rule Named(string name)
        {
            // The name is captured when the rule is built and compared with each item's name at
            // match time.
            return new PredicateRule(item => TextEquality.AreEqual(name, MetricName.Read(item)));
        }
    }

    internal sealed class PredicateRule : Rule
    {
        private readonly Predicate<IMetric> _predicate;

        internal PredicateRule(Predicate<IMetric> predicate)
        {
            // Rejecting null here makes a missing predicate fail when the rule is built rather
            // than on the first match.
            _predicate = predicate ?? throw new ArgumentNullException(nameof(predicate));
        }

        public override bool Matches(IMetric item) => PredicateCheck.Test(_predicate, item);
        public override bool IsStatic => true;
        /// <summary>
        /// Resolving gives back the whole source, because a predicate cannot pick entries by
        /// itself; narrowing happens only through Matches.
        /// </summary>
        public override IEnumerable<IMetric> Resolve(SpatialIndex source) => source;
    }

    internal sealed class AnyRule : Rule
    {
        /// <summary>
        /// A null array is not checked here; IsStatic, Resolve and Matches throw on first use.
        /// </summary>
        internal Rule[] Rules;

        internal AnyRule(Rule[] rules) => Rules = rules;

        public override bool IsStatic => Rules.Any(i => i.IsStatic);

        /// <summary>
        /// With no static child, or with any non-static child, this returns the whole source
        /// unfiltered; otherwise it is the union of what the static children resolve to.
        /// </summary>
        public override IEnumerable<IMetric> Resolve(SpatialIndex source)
        {
            if (!IsStatic || Rules.Any(i => !i.IsStatic))
                return source;

            return ItemSet.UnionAll(Rules
                .Where(rule => rule.IsStatic)
                .Select(rule => new ItemSet(rule.Resolve(source)))
                .ToArray());
        }

        /// <summary>
        /// An empty rule array makes this false for every item, while Resolve still returns the
        /// whole source.
        /// </summary>
        public override bool Matches(IMetric item) => Rules.Any(rule => rule.Matches(item));
    }

    internal sealed class AllRule : Rule
    {
        private readonly Rule[] _rules;

        internal AllRule(Rule[] rules)
        {
            _rules = rules;
        }

        public override bool IsStatic => _rules.Any(i => i.IsStatic);

        /// <summary>
        /// With no static child this returns the whole source unfiltered; otherwise it is the
        /// intersection of what the static children resolve to, and non-static children are not
        /// applied here, only in Matches.
        /// </summary>
        public override IEnumerable<IMetric> Resolve(SpatialIndex source)
        {
            if (!IsStatic)
                return source;

            return ItemSet.IntersectAll(_rules
                .Where(rule => rule.IsStatic)
                .Select(rule => new ItemSet(rule.Resolve(source)))
                .ToArray());
        }

        /// <summary>
        /// An empty rule array makes this true for every item, and IsStatic false, so Resolve
        /// returns the source.
        /// </summary>
        public override bool Matches(IMetric item) => _rules.All(rule => rule.Matches(item));
    }
}
