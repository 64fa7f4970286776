/*
 * IMediaSetInfo describes a media set (data server id, week, media type, products) and resolves
 * MediaLocation values to IMediaInfo. IMediaInfo extends it, so every medium also answers these
 * set-level calls and adds a nullable publication date, a friendly name and a volume.
 */
using System;
using System.Collections.Generic;

namespace Zalvedor.Core.Enc.Exchange
{
    public interface IMediaSetInfo
    {
        string DataServerId { get; }
        string Week { get; }
        MediaType MediaType { get; }
        ProductsTxt GetProducts();
        IEnumerable<IMediaInfo> LocateMedia(IEnumerable<MediaLocation> mediaLocation);
        IMediaInfo LocateMedium(MediaLocation mediaLocation);
    }
    public interface IMediaInfo : IMediaSetInfo
    {
        DateTime? PublicationDate { get; }
        string FriendlyName { get; }
        VolumeId Volume { get; }
    }
}
