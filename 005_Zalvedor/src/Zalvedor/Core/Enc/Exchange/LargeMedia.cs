/*
 * Opens an exchange-set media folder that holds an ENC_ROOT folder and a MEDIA.TXT file, reads
 * MEDIA.TXT up front and exposes its fields as media and media-set metadata. Files are reached
 * through an injected file provider plus a sub path, and the class is itself a file provider
 * rooted at that sub path, which it passes to each exchange set it creates. Exchange sets are
 * built lazily per media location and cached, so repeated requests for one location return the
 * same object.
 */
using Zalvedor.Core.Geo;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Support;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zalvedor.Core.Enc.Exchange {
    public class LargeMedia: IMediaSource, IMediaInfo, IMediaSetInfo, IFileProvider {
        /// <summary>
        /// True only when the folder, its ENC_ROOT subfolder and its MEDIA.TXT file all exist;
        /// nothing is read or parsed.
        /// </summary>
        public static bool IsLargeMedia(string directory) {
            return Directory.Exists(directory) && 
                Directory.Exists(Path.Combine(directory, "ENC_ROOT")) &&
                File.Exists(Path.Combine(directory, "MEDIA.TXT"));
        }
        readonly string sourcePath;
        readonly MediaTxt mediaInfo;
        readonly ExchangeSetInfo info;
        readonly IFileProvider fileProvider;
        readonly string subPath;
        /// <summary>
        /// SourcePath gets the full path while the provider gets the path as given; the empty sub
        /// path makes provider paths start with a slash, e.g. "/MEDIA.TXT".
        /// </summary>
        public LargeMedia(string mediaRoot) : this(Path.GetFullPath(mediaRoot), new DirectoryFileProvider(mediaRoot), "") {
        }

        /// <summary>
        /// Filled only by GetOrAdd and never cleared, so each location maps to one ExchangeSet for
        /// the life of this media.
        /// </summary>
        Dictionary<MediaLocation, ExchangeSet> setsByMedia = new Dictionary<MediaLocation, ExchangeSet>();


        /// <summary>
        /// MEDIA.TXT is read here, so opening fails early when it cannot be read; the INFO folder
        /// beside ENC_ROOT is only listed, and its files are read on first request.
        /// </summary>
        public LargeMedia(string root, IFileProvider fileProvider, string subPath) {
            this.sourcePath = root;
            this.subPath = subPath;
            this.fileProvider = fileProvider;
            // Paths are joined by plain concatenation, so sub path "X" gives "X/MEDIA.TXT"; a
            // trailing slash in the sub path would double the separator.
            var mediaTxtFile = fileProvider.GetFileInfo(subPath + "/MEDIA.TXT");
            this.mediaInfo = MediaTxt.Read(mediaTxtFile.CreateReadStream());
            this.info = new ExchangeSetInfo(fileProvider, subPath + "/INFO");

        }
        public string SourcePath => sourcePath;

        public MediaTxt MediaInfo => mediaInfo;

        public ExchangeSetInfo Info => info;

        public ProductsTxt GetProducts() => Info?.GetProducts();

        
        /// <summary>
        /// Volume and VolumeId both return the media label id.
        /// </summary>
        public VolumeId Volume => MediaInfo.MediaLabelId;
        public bool IsBase => MediaInfo.MediaType == MediaType.BASE;

        public string DataServerId => MediaInfo.DataServerId;

        public string Week => MediaInfo.WeekOfIssue;

        public DateTime? PublicationDate => MediaInfo.IssueDate;

        public MediaType MediaType => MediaInfo.MediaType;

        public VolumeId VolumeId => MediaInfo.MediaLabelId;
       
        public string FriendlyName => MediaInfo.MachineReadableMediaName;
        IFileProvider FileProvider => fileProvider;
        string SubPath => subPath;
       
        public override string ToString() {
            return $"media {MediaInfo} at {SourcePath}";
        }

        public static LargeMedia Open(string mediaRoot) {
            return new LargeMedia(mediaRoot);
        }

        public ExchangeSet GetExchangeSet(MediaLocation loc) {
            // Only the media number is checked; the exchange-set part of the location picks which
            // cached set is returned or created.
            if(loc.MediaNumber != mediaInfo.MediaId.MediaNumber) throw new InvalidOperationException($"location {loc} is not valid for this media ({mediaInfo.MediaId})");
            return GetOrAdd(loc);
        }
        /// <summary>
        /// Returns this media for its own id with exchange set 0, a MediaReference when the media
        /// number differs, and otherwise the cached exchange set for that location.
        /// </summary>
        public IMediaInfo LocateMedium(MediaLocation loc) {
            if(loc == MediaInfo.MediaId) {
                if(loc.ExchangeSetNumber == 0) return this;
            }
            if(loc.MediaNumber != mediaInfo.MediaId.MediaNumber) return new MediaReference(this, loc.MediaNumber);
            return GetOrAdd(loc);
        }
        public IEnumerable<IMediaInfo> LocateMedia(IEnumerable<MediaLocation> locs) {
            // Locations are mapped with ToMedia and deduplicated first, so each distinct result is
            // resolved once, and lookups run only as the caller enumerates.
            foreach(var l in locs.Select(l=>l.ToMedia()).Distinct()) {
                yield return LocateMedium(l);
            }
        }
        private ExchangeSet GetOrAdd(MediaLocation loc) {
            if(!setsByMedia.TryGetValue(loc, out var set)) {
                // The assignment both stores the new set and returns it.
                return setsByMedia[loc] = Create(loc);
            }
            return set;
        }

        private ExchangeSet Create(MediaLocation loc) {
            // Every set shares this media's INFO object, and its path is the location's
            // exchange-set name followed by "/ENC_ROOT".
            return new ExchangeSet(this, loc.GetExchangeSetName() + "/ENC_ROOT", Info);
        }

        public IEnumerable<MediaExchangeSet> GetExchangeSets() {
            // Only base media list their sets; each MEDIA.TXT record yields one unopened
            // MediaExchangeSet.
            if(!IsBase) throw new NotSupportedException();
            foreach(var r in MediaInfo.Records)
                yield return new MediaExchangeSet(this, r.MediaLocation);
        }

        /// <summary>
        /// The sub path is prefixed with a slash and this media's sub path, so paths are
        /// relative to the media folder.
        /// </summary>
        public IFileInfo GetFileInfo(string subpath) => FileProvider.GetFileInfo(SubPath + ("/" + subpath));

        /// <summary>
        /// With an empty sub path, "ENC_ROOT" becomes "/ENC_ROOT".
        /// </summary>
        public IDirectoryContents GetDirectoryContents(string subpath) => FileProvider.GetDirectoryContents(SubPath + ("/" + subpath));

        /// <summary>
        /// Change watching is not offered; every call throws.
        /// </summary>
        public Microsoft.Extensions.Primitives.IChangeToken Watch(string filter) => throw new NotSupportedException();
    }
    public struct MediaExchangeSet {
        readonly LargeMedia media;
        readonly MediaLocation location;

        internal MediaExchangeSet(LargeMedia media, MediaLocation location) {
            this.media = media;
            this.location = location;
        }

        public LargeMedia Media => media;
        public MediaLocation Location => location;

        /// <summary>
        /// Goes through GetExchangeSet, so opening the same location twice returns the cached set.
        /// </summary>
        public ExchangeSet Open() => Media.GetExchangeSet(Location);

        public override string ToString() {
            return $"{Location} of {Media}";
        }
    }
}
