/*
 * Presents one status list record as a base medium. The publisher, product lookup and location
 * lookups come from the update exchange set. The week, issue date and display name come from the
 * record.
 */
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.Exchange
{
    using static StatusLst;

    public class StatusLstMediaReference : IMediaInfo, IMediaSetInfo
    {
        private readonly ExchangeSet _updateSet;
        private readonly StatusLstRecord _record;

        public StatusLstMediaReference(ExchangeSet updateSet, StatusLstRecord record)
        {
            _updateSet = updateSet;
            _record = record;
        }

        public string DataServerId => _updateSet.DataServerId;

        public string Week => _record.WeekOfIssue;

        public System.DateTime? PublicationDate => _record.IssueDate;

        public string FriendlyName => _record.UserInfo;

        /// <summary>
        /// The base medium the status record names, counted within the update set's volume type.
        /// </summary>
        public VolumeId Volume
        {
            get
            {
                // Uses the media number when it is positive and otherwise the exchange set number,
                // and gives that value as both number and total. For example, media number 0 and
                // set number 2 give VolumeId(type, 2, 2).
                var number = _record.BaseMediaNumber.MediaNumber > 0 ? _record.BaseMediaNumber.MediaNumber : _record.BaseMediaNumber.ExchangeSetNumber;
                return new VolumeId(_updateSet.Volume.Type, number, number);
            }
        }

        /// <summary>
        /// Always BASE, whatever the type of the update set.
        /// </summary>
        public MediaType MediaType => MediaType.BASE;

        public ProductsTxt GetProducts() => _updateSet.GetProducts();

        /// <summary>
        /// Location lookups go to the update set that holds the status list.
        /// </summary>
        public IEnumerable<IMediaInfo> LocateMedia(IEnumerable<MediaLocation> mediaLocation) => _updateSet.LocateMedia(mediaLocation);

        public IMediaInfo LocateMedium(MediaLocation mediaLocation) => _updateSet.LocateMedium(mediaLocation);
    }
}
