/*
 * Pairs an S-57 object class code with its catalogue feature info, and substitutes a shared
 * placeholder info when none is available so that Name, Acronym and AllowedPrimitives always have
 * something to read. Instances come from an info and a code, from a catalogue lookup by code, or
 * from FromAcronym. Equality and hashing use only the numeric code, so instances with the same
 * code but different info compare equal. Static range checks sort codes into geo, meta, collection
 * and cartographic bands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zalvedor.Core.Enc.ProductSpecifications;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// 	Information about an S-57 feature or meta object class.
    /// </summary>
    public readonly struct ObjectClass : IEquatable<ObjectClass>, IEquatable<ushort>
    {
        private readonly IS57FeatureInfo _info;
        private readonly ushort _code;

        public ObjectClass(IS57FeatureInfo info, ushort code) 
        {
            // A null info is replaced with the placeholder while the given code is kept, so such
            // an instance is later reported as unknown.
            _info = info ?? unknownObjectClassInfo;
            _code = code;
        }

        public ObjectClass(IS57FeatureCatalogue featureCatalogue, ushort code)
            : this(featureCatalogue.GetFeatureInfo(code), code)
        {
        }

        public static readonly IEnumerable<ushort> MetaObjectClasses = new ushort[]
        {
            300,
            301,
            302,
            303,
            304,
            305,
            306,
            307,
            308,
            309,
            310,
            311,
            312,
        };

        /// <summary>
        /// IsKnown detects this placeholder by comparing against this exact instance by reference,
        /// so it must stay a single shared object.
        /// </summary>
        private static readonly ObjectClassInfo unknownObjectClassInfo = new ObjectClassInfo("UNKNOW", "UNKNOW", 0, "Unknown object class");

        public static ObjectClass FromAcronym(IS57FeatureCatalogue featureCatalogue, string acronym)
        {
            var info = featureCatalogue.GetFeatureInfo(acronym);
            if (info == null)
            {
                // The default value has code 0 and null info, so IsKnown is false and its
                // properties read from the placeholder.
                return default;
            }
            return new ObjectClass(info, info.Code);
        }

        /// <summary>
        /// Needed for default instances, whose _info is null because no constructor ran.
        /// </summary>
        private IS57FeatureInfo FeatureInfo => _info ?? unknownObjectClassInfo;

        /// <summary>
        /// 	Gets the name for this object class.
        /// </summary>
        public string Name => FeatureInfo.Name;

        /// <summary>
        /// Example: new ObjectClass(null, 42) reports false even though its code is nonzero,
        /// because its info was swapped for the placeholder.
        /// </summary>
        public bool IsKnown => _code > 0 && (_info ?? unknownObjectClassInfo) != unknownObjectClassInfo;

        public string Acronym => FeatureInfo.Acronym;

        public ushort Code => _code;

        public PrimitiveSet AllowedPrimitives =>
            FeatureInfo.AllowedPrimitives;

        #region Equality/Comparison implementations

        public bool Equals(ObjectClass other)
        {
            return this._code == other._code;
        }

        public bool Equals(ushort other)
        {
            return this._code == other;
        }

        public override int GetHashCode()
        {
            return _code.GetHashCode();
        }

        public static bool operator ==(ObjectClass a, ObjectClass b) => a.Equals(b);

        public static bool operator ==(ObjectClass a, ushort b) => a.Equals(b);

        public static bool operator !=(ObjectClass a, ushort b) => !(a == b);

        public static bool operator ==(ushort a, ObjectClass b) => b.Equals(a);

        public static bool operator !=(ushort a, ObjectClass b) => !(a == b);

        public static bool operator !=(ObjectClass a, ObjectClass b) => !(a == b);

        public override bool Equals(object obj)
        {
            if (obj is ObjectClass otherObjectClass)
            {
                return otherObjectClass.Equals(this);
            }
            return false;
        }
        #endregion 

        /// <summary>
        /// Code 0 falls in none of the bands, and 305 is only in the meta band.
        /// </summary>
        public static bool IsGeoObjectClass(ushort code) => code >= 1 && code <= 299;

        public static bool IsMetaObjectClass(ushort code) => code >= 300 && code <= 399;

        public static bool IsCollectionObjectClass(ushort code) => code >= 400 && code <= 499;

        public static bool IsCartographicObjectClass(ushort code) => code >= 500 && code <= 599;

        public override string ToString()
        {
            // A default instance prints the placeholder acronym and name with code 0.
            return Acronym + " (" + Code + "): " + Name;
        }
    }
}
