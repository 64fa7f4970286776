/*
 * Writes ENC records as indented, human-readable text to a TextWriter. The records covered are
 * vector records, feature records, their attributes, feature and spatial pointers, and coordinate
 * lists. The bUKHO flag picks between two layouts: a compact form with standard indentation and
 * one line per pointer, or a labelled multi-line form with UKHO indentation that also decodes
 * enumerated values and appends each point's full text. The public cell overloads cast the cell to
 * a data set and forward it with the cell's product specification. DumpFeatureRecord prints a
 * header, the object code and the long name, then every attribute, feature pointer and spatial
 * pointer in that order through the private dump overloads.
 */
using System;
using System.Linq.Expressions;

using System.Runtime.CompilerServices;
using System.Collections.Generic;

using System.IO;

using Zalvedor.Core.Geo;

using Zalvedor.Core.Enc.Structures;
using Zalvedor.Core.Enc.ProductSpecifications;

namespace Zalvedor.Core.Enc
{
    public static partial class Dumper
    {
        /// <summary>
        /// Collects the whole dump in a StringWriter and returns it as one string, so the caller
        /// gets the same text the TextWriter overload would stream.
        /// </summary>
        public static string Dump(ICell cell, bool bUKHO = false, bool onlySummary = false)
        {
            var tw = new StringWriter();
            Dump(tw, (IS57DataSet)cell, cell.ProductSpecification, bUKHO, onlySummary);

            return tw.ToString();
        }
        public static void Dump(TextWriter builder, ICell cell, bool bUKHO = false, bool onlySummary = false)
        {
            Dump(builder, (IS57DataSet)cell, cell.ProductSpecification, bUKHO, onlySummary);
        }

        /// <summary>
        /// Prints the record name and version, then one line per attribute, one per vector pointer,
        /// and finally the coordinates.
        /// </summary>
        static void Dump(TextWriter textWriter, in VectorRecord vr, IS57AttributeCatalogue ascf, bool bUKHO = false)
        {
            // bUKHO only selects the indentation constants here; it is also passed on as the full
            // flag for coordinates, so UKHO output adds each point's full text.
            var fwAttrSeparator = bUKHO ? Constants.UKHO_AttrIndentation : Constants.AttrIndentation;
            var fwPtrSeparator = bUKHO ? Constants.UKHO_PtrIndentation : Constants.PtrIndentation;

            textWriter.Write(fwAttrSeparator + "Name: " + vr.Name.RecordType.ToString() + "-" + vr.Name.Id.ToString(Constants.NameFormat) + Environment.NewLine);
            textWriter.Write(fwAttrSeparator + "Version: " + vr.RecordVersion.ToString() + Environment.NewLine);

            foreach (AttributeField ff in vr.Attributes)
            {
                var s57attr = ff.ToS57Attribute(ascf);

                // An attribute with an empty value prints without the value and without the
                // decoded text, since there is nothing to decode.
                if (string.IsNullOrEmpty(s57attr.Value))
                    textWriter.WriteLine(string.Format("{0}{1}{2}{3}", fwPtrSeparator, s57attr.Code, s57attr.Acronym, s57attr.Name));
                else
                    textWriter.WriteLine(string.Format("{0}{1}{2}{3}{4}{5}", fwPtrSeparator, ff.Code, s57attr.Acronym, ff.Value, s57attr.Name, s57attr.GetValueDecoded()));
            }

            foreach (VectorPtr vp in vr.VectorPointers)
            {
                textWriter.Write(fwPtrSeparator + vp.TargetName.RecordType + "-" + vp.TargetName.Id.ToString(Constants.NameFormat) + ":" + vp.Topology + Environment.NewLine);
            }

            Dump(textWriter, vr.Coordinates, bUKHO);
        }

        static void Dump(TextWriter textWriter, ICoordinates coordinates, bool full = false)
        {
            // Only the two coordinate element types handled below produce output; any other
            // implementation, or null, writes nothing.
            if (coordinates as ICoordinates<SPoint> is ICoordinates<SPoint> coords)
                dump(textWriter, coords, full);
            else
            if (coordinates as ICoordinates<SoundingPoint> is ICoordinates<SoundingPoint> soundings)
                dump(textWriter, soundings, full);
        }
        /// <summary>
        /// Writes one line per point in forward order as latitude,longitude, adding the point's own
        /// string form when full is set.
        /// </summary>
        static void dump(TextWriter textWriter, ICoordinates<SPoint> coords, bool full = false)
        {
            foreach (var c in coords.EnumerateCoordinates(Orientation.Forward))
            {
                // The same flag that requests full point text also switches to UKHO indentation,
                // so both layouts stay aligned with the record lines above.
                var fwPtrSeparator = full ? Constants.UKHO_PtrIndentation : Constants.PtrIndentation;

                textWriter.Write($"{fwPtrSeparator}{c.GeodeticLatICU},{c.LonICU}");
                if (full)
                    textWriter.Write($",{c}");

                textWriter.WriteLine();
            }
        }
        static void dump(TextWriter textWriter, ICoordinates<SoundingPoint> soundings, bool full = false)
        {
            foreach (var sounding in soundings.EnumerateCoordinates(Orientation.Forward))
            {
                var c = sounding._point;
                // The _ve3d value is scaled by ten and truncated toward zero by the int cast. For
                // example, 12.37 gives 123.7 and prints 123, while -0.25 gives -2.5 and prints -2.
                var v = (int)(sounding._ve3d * 10f);

                var fwPtrSeparator = full ? Constants.UKHO_PtrIndentation : Constants.PtrIndentation;

                textWriter.Write($"{fwPtrSeparator}{c.GeodeticLatICU},{c.LonICU},{v}");
                if (full)
                    textWriter.Write($",{c}");

                textWriter.WriteLine();
            }

        }

        public static void DumpFeatureRecord(TextWriter builder, in FeatureRecord fw, IS57FeatureCatalogue featureCatalogue, IS57AttributeCatalogue attributeCatalogue, bool bUKHO = false)
        {
            var fwAttrSeparator = bUKHO ? Constants.UKHO_AttrIndentation : Constants.AttrIndentation;
            var fwPtrSeparator = bUKHO ? Constants.UKHO_PtrIndentation : Constants.PtrIndentation;

            // The group label is "feat" for features without geometry and "lite" for point
            // soundings (SOUNDG); any other primitive prints its enum name. Category is the
            // numeric value of Group.
            builder.WriteLine(fwAttrSeparator + "Name: " + fw.Name.RecordType.ToString() + "-" + fw.Name.Id.ToString(Constants.NameFormat) + " Group: " + (fw.Primitive == Primitive.NoGeometry ? "feat" : (fw.Primitive == Primitive.Point && fw.ObjectCode == ObjectCode.SOUNDG ? "lite" : fw.Primitive.ToString())) + " Category: " + ((byte)fw.Group) + " Version: " + fw.RecordVersion.ToString());

            // The feature catalogue supplies the acronym and name printed next to the numeric
            // object code.
            var ofi = featureCatalogue.GetFeatureInfo(fw.ObjectCode);

            builder.WriteLine(fwPtrSeparator + "Code: " + fw.ObjectCode.ToString() + " Acronym: " + ofi.Acronym + " Name: " + ofi.Name);

            var lname = fw.LongName;

            var agency = lname.ProducingAgency;

            // The producer code column goes through RegionalValue, so agency 1810 shows as
            // "Regional" instead of its name.
            builder.WriteLine(fwPtrSeparator + "Long Name: " + FormatLongName(lname) + " Producer: " + agency.CountryName + " Country Code: " + agency.CountryCode + " Producer Code: " + RegionalValue(agency));


            foreach (AttributeField ff in fw.Attributes)
            {
                dump(builder, ff, attributeCatalogue, bUKHO);
            }

            foreach (FeaturePtr fp in fw.FeaturePointers)
            {
                dump(builder, fp, bUKHO);
            }

            foreach (SpatialPtr sp in fw.SpatialPointers)
            {
                dump(builder, sp, bUKHO);
            }
        }

        /// <summary>
        /// Four specific acronyms get a fixed layout: code, acronym, raw value, name, then the
        /// value again in parentheses. Constants.Zero is substituted when the value is empty. Every
        /// other attribute uses extractAttrValue for the value part.
        /// </summary>
        static void dump(TextWriter textWriter, AttributeField af, IS57AttributeCatalogue ascf, bool bUKHO = false)
        {
            var s57attr = af.ToS57Attribute(ascf);

            switch (s57attr.Acronym)
            {
                case Constants.Sével:
                case Constants.DrváHlubina:
                case Constants.Meliorace:
                case Constants.Výška:
                    {
                        // Only this branch honours bUKHO for indentation; the default branch below
                        // always uses the standard attribute indentation.
                        var fwAttrSeparator = bUKHO ? Constants.UKHO_AttrIndentation : Constants.AttrIndentation;

                        textWriter.WriteLine(fwAttrSeparator + s57attr.Code + Constants.CommaSpace + s57attr.Acronym + Constants.CommaSpace + s57attr.Value + Constants.Space + s57attr.Name + Constants.SpaceParentheseLeft + (!string.IsNullOrEmpty(s57attr.Value) ? s57attr.Value : Constants.Zero) + Constants.ParentheseRight);

                        break;
                    }
                default:
                    {
                        textWriter.WriteLine(Constants.AttrIndentation + s57attr.Code + Constants.CommaSpace + s57attr.Acronym + Constants.CommaSpace + extractAttrValue(s57attr, bUKHO));

                        break;
                    }
            }
        }

        /// <summary>
        /// Formats a value according to its attribute type. String-like types are quoted even when
        /// empty. Empty numeric, enumerated or list values become Constants.ParenthesedEmpty.
        /// Unknown or unlisted types return the raw value unchanged.
        /// </summary>
        static string extractAttrValue(S57Attribute s57attr, bool bUKHO = false)
        {
            var val = s57attr.Value;

            var type = s57attr.Type;

            switch (type)
            {
                case AttributeType.CodedString:
                case AttributeType.FreeText:
                    {
                        return Constants.Quote + val + Constants.Quote;
                    }
                case AttributeType.Enumerated:
                case AttributeType.List:
                    {
                        if (string.IsNullOrEmpty(val))
                            return Constants.ParenthesedEmpty;

                        // In UKHO mode, enumerated and list values are followed by the
                        // catalogue-decoded text. Without UKHO only the raw code is shown.
                        if (bUKHO)
                        {
                            var valDecoded = s57attr.GetValueDecoded();

                            return val + Constants.CommaSpace + valDecoded + Constants.ParentheseRight;
                        }

                        return val;
                    }
                case AttributeType.Float:
                case AttributeType.Integer:
                    {
                        if (string.IsNullOrEmpty(val))
                            return Constants.ParenthesedEmpty;

                        return val;
                    }
                case AttributeType.Unknown:
                default: break;
            }

            return val;
        }

        /// <summary>
        /// UKHO mode writes five labelled lines: a header, target RCNM/RCID, then orientation,
        /// usage and mask, each as its byte value followed by its enum name. The compact mode puts
        /// everything on one line.
        /// </summary>
        static void dump(TextWriter textWriter, in SpatialPtr sp, bool bUKHO = false)
        {
            if (bUKHO)
            {
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.ObjectPointer);
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.RCNM + sp.TargetName.RecordType.ToString() + Constants.RCID + sp.TargetName.Id.ToString(Constants.NameFormat));
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.ORNT + ((byte)sp.Orientation).ToString() + Constants.CommaSpace + sp.Orientation.ToString() + Constants.ParentheseRight);
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.USAG + ((byte)sp.Usage).ToString() + Constants.CommaSpace + sp.Usage.ToString() + Constants.ParentheseRight);
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.MASK + ((byte)sp.Mask).ToString() + Constants.CommaSpace + sp.Mask.ToString() + Constants.ParentheseRight);
            }
            else
            {
                // The compact form goes through the ToString helpers below, which throw for enum
                // values they do not list. The UKHO branch uses the enums' own ToString and so
                // never throws here.
                textWriter.WriteLine(Constants.PtrIndentation + Constants.SPtrIndentation + sp.TargetName.RecordType.ToString() + Constants.CommaSpace + sp.TargetName.Id.ToString(Constants.NameFormat) + Constants.CommaSpace + OrientationToString(sp.Orientation) + Constants.CommaSpace + UsageToString(sp.Usage) + Constants.CommaSpace + MaskToString(sp.Mask));
            }
        }
        /// <summary>
        /// UKHO mode writes four labelled lines: a header, the relationship indicator, the comment
        /// and the target long name. The compact form fits them on one line after the
        /// feature-pointer indentation.
        /// </summary>
        static void dump(TextWriter textWriter, in Zalvedor.Core.Enc.Structures.FeaturePtr fp, bool bUKHO = false)
        {
            if (bUKHO)
            {
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.FeaturePointer);
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.RIND + ((byte)fp.RelationshipIndicator).ToString() + Constants.CommaSpace + fp.RelationshipIndicator.ToString() + Constants.ParentheseRight);
                // An empty or null comment is replaced by Constants.Empty so the COMM label is
                // never left without a value.
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.COMM + (string.IsNullOrEmpty(fp.Comment) ? Constants.Empty : fp.Comment));
                textWriter.WriteLine(Constants.UKHO_PtrIndentation + Constants.NAME + FormatLongName(fp.LongName));
            }
            else
            {
                textWriter.WriteLine(Constants.PtrIndentation + Constants.FPtrIndentation + FormatLongName(fp.LongName) + Constants.CommaSpace + ((byte)fp.RelationshipIndicator).ToString() + Constants.CommaSpace + fp.RelationshipIndicator.ToString() + Constants.CommaSpace + Constants.Quote + fp.Comment);
            }
        }

        /// <summary>
        /// Joins the agency code, the identification number (NameFormat) and the subdivision
        /// (ProdSubdivFormat) with commas. This gives the same long-name text used for the feature
        /// header and for feature pointers.
        /// </summary>
        static string FormatLongName(LongName lname)
        {
            return lname.ProducingAgency.Code + Constants.Comma +
                    lname.FeatureIdentificationNumber.ToString(Constants.NameFormat) + Constants.Comma +
                    lname.FeatureIdentificationSubdivision.ToString(Constants.ProdSubdivFormat);
        }

        /// <summary>
        /// Agency code 1810 is reported as "Regional"; every other agency reports its name.
        /// </summary>
        internal static string RegionalValue(Agency agency)
        {
            if (agency.Code == 1810)
                return "Regional";

            return agency.Name;
        }

        /// <summary>
        /// Maps the three listed mask members to fixed words. Any other value, such as an
        /// out-of-range cast integer, throws a plain Exception.
        /// </summary>
        internal static string MaskToString(Mask mask)
        {
            switch (mask)
            {
                case Mask.Mask:
                    return "Mask";
                case Mask.Show:
                    return "Show";
                case Mask.Null:
                    return "Null";
            }

            throw new Exception("Unknown mask");
        }

        /// <summary>
        /// Maps the four listed usage members to fixed words. Any other value throws, which aborts
        /// the compact spatial-pointer line.
        /// </summary>
        internal static string UsageToString(Usage usage)
        {
            switch (usage)
            {
                case Usage.Exterior:
                    return "Exterior";
                case Usage.Interior:
                    return "Interior";
                case Usage.ExteriorBoundary:
                    return "ExteriorBoundary";
                case Usage.Null:
                    return "Null";
            }

            throw new Exception("Unknown usage");
        }

        /// <summary>
        /// Maps Forward, Reverse and Null to their words. Any other orientation value throws a
        /// plain Exception.
        /// </summary>
        internal static string OrientationToString(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Forward:
                    return "Forward";
                case Orientation.Reverse:
                    return "Reverse";
                case Orientation.Null:
                    return "Null";
            }

            throw new Exception("Unknown orientation");
        }
    }
}
