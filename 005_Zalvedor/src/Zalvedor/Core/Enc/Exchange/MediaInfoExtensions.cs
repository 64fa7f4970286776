/*
 * Turns media metadata into display strings and picks the base media needed for a list of
 * locations. Required media are resolved through LocateMedia, filtered to base media and sorted by
 * publication date, then volume number.
 */
using Zalvedor.Core.Geo;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zalvedor.Core.Enc.Exchange {
    public static class MediaInfoExtensions {
        public static string ToFriendlyString(this IMediaSetInfo info) {
            if(info == null || info.DataServerId == null) return null;
            return $"{"dataserver"} {info.DataServerId} {info.MediaType} {info.Week}";
        }
        public static string ToFriendlyString(this IMediaInfo info) {
            // Returns null unless the data server id is set and the volume is valid; the result
            // always starts with a comma, and a missing publication date prints as the default
            // DateTime.
            if(info.DataServerId == null || !info.Volume.IsValid) return null;
            string name = info.FriendlyName != null? "," + info.FriendlyName + "" : "";

            string server = ((IMediaSetInfo)info).ToFriendlyString();
            return $"{name},{server},{info.Volume.Number},{info.Volume.Total},{info.PublicationDate ?? default}";
        }
        public static IMediaInfo[] GetRequiredMedia(this IMediaSetInfo mediaSet, UpdateStatusReport pus) {
            // Uses the report's RequiredMedia locations.
            return GetRequiredMedia(mediaSet, pus.RequiredMedia);
        }
        public static IMediaInfo[] GetRequiredMedia(this IMediaSetInfo mediaSet, IEnumerable<MediaLocation> media) {
            return mediaSet.LocateMedia(media)
                .Where(m => m.MediaType == MediaType.BASE)
                .OrderBy(m => m.PublicationDate)
                .ThenBy(m => m.Volume.Number)
                .ToArray();
        }
    }
}
