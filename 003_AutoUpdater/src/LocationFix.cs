/*
 * Mutable record of a DateTime and a GeoPoint; both hold their defaults until callers assign them.
 */
using Zalvedor.Core.Geo;
using System;

namespace AutoUpdater
{
    public sealed class LocationFix
    {       
        public LocationFix()
        {

        }

        public DateTime Time
        {
            get;
            set;
        }

        public GeoPoint Position
        {
            get;
            set;
        }
    }
}
