/*
 * Stands for another medium of the same set under its own media number. Every member except Number
 * and Volume passes straight through to the sibling. The constructor rejects a number larger than
 * the sibling's total volume count.
 */
using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.Exchange
{
    public class MediaReference : IMediaInfo, IMediaSetInfo
    {
        private readonly IMediaInfo _sibling;
        private readonly int _mediaNumber;

        public MediaReference(IMediaInfo sibling, int mediaNumber)
        {
            _sibling = sibling;
            _mediaNumber = mediaNumber;
            // This check reads Sibling, so it must run after _sibling is assigned. Only the upper
            // bound is checked.
            if (Number > Sibling.Volume.Total) throw new ArgumentException("Media number cannot exceed total volume count");
        }

        public IMediaInfo Sibling => _sibling;

        public int Number => _mediaNumber;

        public string DataServerId => Sibling.DataServerId;

        public string Week => Sibling.Week;

        public DateTime? PublicationDate => Sibling.PublicationDate;

        public MediaType MediaType => Sibling.MediaType;
        /// <summary>
        /// Keeps the sibling's volume type and total but puts in this number; for example, a
        /// sibling total of 3 and number 2 give VolumeId(type, 2, 3).
        /// </summary>
        public VolumeId Volume => new VolumeId(Sibling.Volume.Type, Number, (int) Sibling.Volume.Total);
        public string FriendlyName => Sibling.FriendlyName;

        public ProductsTxt GetProducts() => Sibling.GetProducts();

        public IEnumerable<IMediaInfo> LocateMedia(IEnumerable<MediaLocation> locations) => Sibling.LocateMedia(locations);

        public IMediaInfo LocateMedium(MediaLocation mediaLocation) => Sibling.LocateMedium(mediaLocation);
    }
}
