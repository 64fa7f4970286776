/*
 * Reads an XML route stream into one RouteResult holding a Track of waypoints and a list of
 * waypoint metadata. ParseStream walks the XML with a forward-only reader and pulls out whole
 * elements for route defaults, route points and metadata. FindElement looks up their children
 * under either of two registered namespaces. Each route point is built in a mutable ParsedPoint
 * and copied into a Waypoint only when the next point or the end of the stream is reached. The
 * meta field is reset by every ParseStream call, so one instance must not parse two streams at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Zalvedor.Core.Geo;
using Zalvedor.Geo.Routes;
using Zalvedor.Nautical.FrameworkExt;


namespace GeoExport {
  public sealed class XmlTrackParser : PageSourceBase {
    /// <summary>
    /// The explicit interface members forward to the public members below.
    /// </summary>
    bool PageSourceBase.IsKnown(string fileName) => SupportsExtension(fileName);
    System.Collections.Generic.List<RouteResult> PageSourceBase.ParseRecords(System.IO.Stream stream) => ParseStream(stream);
    System.Collections.Generic.IEnumerable<string> PageSourceBase.Names => Extensions;
    string PageSourceBase.Label => FormatName;
    public XmlTrackParser(){
      // FindElement tries these namespaces in the order they are added here.
      XmlNamespaces.Add(XNamespace.Get("http://europaexpress.com/XML/EuropaPC/Europa1/Transfer/20030826"));
      XmlNamespaces.Add(XNamespace.Get("http://www.europaexpress.com/XML/EuropaPC/Europa1/Transfer/20030826"));
    }


    static List<string> FileExtensions { get; }

    static XmlTrackParser() => FileExtensions = new List<string> { "EUT" };

    public IEnumerable<string> Extensions => FileExtensions;

    public string FormatName => "Europa SkipperPac";

    #region PageSourceBase
    /// <summary>
    /// Uppercases the argument and needs an exact match, so "eut" matches but "route.eut" does not;
    /// a null argument throws.
    /// </summary>
    public bool SupportsExtension(string ext) => FileExtensions.Contains(ext.ToUpper());
    #endregion PageSourceBase


    List<XNamespace> XmlNamespaces = new List<XNamespace>();

    /// <summary>
    /// Returns the first child named cElement in any registered namespace, or null if none matches.
    /// </summary>
    XElement FindElement(XElement xe, string cElement){
      foreach(var xNs in XmlNamespaces){
        var x = xe.Element(xNs.GetName(cElement));
        if(x != null){
          return x;
        }
      }
      return null;
    }


    List<WayPointInfo> meta;

    public List<RouteResult> ParseStream(Stream s){
      var routeList = new List<Waypoint>();
      meta = new List<WayPointInfo>();
      // Route-wide defaults, which a horecon element can override and which a point uses when its
      // own element has no limit.
      CoordinateFormats.CoordinateFormat useMeasure = CoordinateFormats.CoordinateFormat.Degrees;
      double minDistance = 0;
      double maxDistance = 1;
      using(var reader = XmlReader.Create(s, new XmlReaderSettings {DtdProcessing = DtdProcessing.Ignore})){
        var routePoint = default(ParsedPoint);
        bool isFirst = true;
        while(!reader.EOF){
          if(reader.NodeType == XmlNodeType.Element){
            switch(reader.Name){
              case "horecon":
                // ReadFrom consumes the whole element and moves the reader past it, so no extra
                // Read is needed and nested elements never reach this switch.
                var hc = (XElement)XNode.ReadFrom(reader);
                SetValues(FindElement(hc, "arrival_Alarm_Limit"), ref minDistance, ref maxDistance, ref useMeasure);
                break;
              case "horecon_Comment":
                var hcc = (XElement)XNode.ReadFrom(reader);
                var cText0 = hcc.Attribute("comment");
                string cText = cText0?.Value;
                // A missing comment attribute gives an empty name rather than null.
                if(cText == null){
                  cText = "";
                }
                GeoPoint position = GetPosition(FindElement(hcc, "parameter"));
                // Copies are used so a point's own limit does not overwrite the route defaults.
                var xtd1 = minDistance;
                var maxDistance1 = maxDistance;
                var useMeasure1 = useMeasure;
                var limit = FindElement(hcc, "arrival_Alarm_Limit");
                SetValues(limit, ref xtd1, ref maxDistance1, ref useMeasure1);
                // Each comment element completes the previous point. With comments A, B and C, B
                // adds A using B's limit, C adds B using C's limit, and the final add after the
                // loop adds C.
                if(isFirst){
                  isFirst = false;
                } else {
                  if(limit != null){
                    routePoint.Kind = useMeasure1;
                    routePoint.MinDistance = new Distance(xtd1, Distance.NauticalMile);
                    routePoint.MaxDistance = new Distance(maxDistance1, Distance.NauticalMile);
                  } else {
                    routePoint.Kind = useMeasure;
                    routePoint.MinDistance = new Distance(minDistance, Distance.NauticalMile);
                    routePoint.MaxDistance = new Distance(maxDistance, Distance.NauticalMile);
                  }
                  routeList.Add(CopyPoint(routePoint));
                }
                routePoint.Name = cText;
                routePoint.Symbol = hcc.Attribute("type")?.Value;
                routePoint.Position = position;
                break;
              case string elementName when elementName == StringTable.ReadString(2581):
                var info = (XElement)XNode.ReadFrom(reader);
                var wayPoint = new WayPointInfo { Name = info.Attribute(StringTable.ReadString(2622))?.Value };
                string speed = info.Attribute(StringTable.ReadString(2643))?.Value;
                if(speed != null){
                  // The value is parsed with invariant culture as knots; malformed text throws
                  // FormatException.
                  wayPoint.Speed = new Speed(Convert.ToDouble(speed, CultureInfo.InvariantCulture), Speed.Units.Kts);
                }
                string etd = info.Attribute("etd")?.Value;
                if(etd != null){
                  var trimChars = new char[1];
                  // The character trimmed from both ends of etd comes from EmbeddedBlob.
                  trimChars[0] = (char)EmbeddedBlob.ReadInt32(700);
                  wayPoint.Timestamp = Convert.ToDateTime(etd.Trim(trimChars), CultureInfo.InvariantCulture);
                }
                meta.Add(wayPoint);
                break;
              default:
                reader.Read();
                break;
            }
          } else {
            reader.Read();
          }
        }
        // Runs even when no comment element was seen, which adds a point with default fields. The
        // last point keeps the Kind and distances set when the previous point was flushed.
        routeList.Add(CopyPoint(routePoint));
      } // using
      var pckg = new RouteResult(new Track(routeList, ReadMode.Default), meta);
      // The result list always holds exactly one RouteResult.
      return new List<RouteResult> {pckg};
    }


    Waypoint CopyPoint(ParsedPoint point){
      var wp = new Waypoint(point.Name, point.Symbol, point.Position, point.Kind);
      wp.MinDistance = point.MinDistance;
      wp.MaxDistance = point.MaxDistance;
      return wp;
    }


    /// <summary>
    /// A null element, or any missing attribute, leaves the matching ref value unchanged. The
    /// "unit" attribute is parsed as a number into maxLimit.
    /// </summary>
    static void SetValues(XElement element, ref double arrAlarmLimit, ref double maxLimit, ref CoordinateFormats.CoordinateFormat distUnit) {
      var value = element?.Attribute("value");
      var v = value?.Value;
      if(v != null){
        arrAlarmLimit = Convert.ToDouble(v, CultureInfo.InvariantCulture);
      }
      var unit = element?.Attribute("unit");
      var u = unit?.Value;
      if(u != null){
        maxLimit = Convert.ToDouble(u, CultureInfo.InvariantCulture);
      }
      var referenceFrame = element?.Attribute("referenceFrame");
      var r = referenceFrame?.Value;
      if(r != null){
        distUnit = ParseKind(r);
      }
    }


    GeoPoint GetPosition(XElement element) {
      var latS = element?.Attribute("latitude")?.Value;
      var lonS = element?.Attribute("longitude")?.Value;
      var lat = Convert.ToDouble(latS, CultureInfo.InvariantCulture);
      var lon = Convert.ToDouble(lonS, CultureInfo.InvariantCulture);
      return new GeoPoint(lat, lon, AngleUnits.Degree);
    }


    static CoordinateFormats.CoordinateFormat ParseKind(string text) {
      // Each recognised text maps to one of two formats; anything else throws RouteLoadException
      // and aborts the parse.
      var trimmed = text.Trim();
      if((trimmed == "Computed") || (trimmed == StringTable.ReadString(2734))){
        return CoordinateFormats.CoordinateFormat.Degrees;
      }
      if((trimmed == StringTable.ReadString(1574)) || (trimmed == StringTable.ReadString(2753))){
        return CoordinateFormats.CoordinateFormat.DegreesMinutes;
      }
      throw new RouteLoadException("参照 Europa xtd");
    }


    /// <summary>
    /// A struct, so CopyPoint receives a copy and ParseStream can keep changing routePoint
    /// afterwards.
    /// </summary>
    private struct ParsedPoint {
      public string Name;
      public string Symbol;
      public GeoPoint Position;
      public CoordinateFormats.CoordinateFormat Kind;
      public Distance MinDistance;
      public Distance MaxDistance;
    }
  }
}
