/*
 * Immutable record of one pending cell update: the held version, the first base or update file to
 * apply, the latest version to reach, and the media that holds them.
 */
namespace Zalvedor.Core.Enc.Exchange
{
    public readonly struct UpdateWish
    {
        private readonly CellVersion current;
        private readonly FileVersion firstBaseOrUpdate;
        private readonly CellVersion lastUpdate;
        private readonly MediaLocation sourceMedia;

        public UpdateWish(CellVersion current, FileVersion firstBaseOrUpdate,
            CellVersion lastUpdate, MediaLocation sourceMedia)
        {
            this.current=current;
            this.firstBaseOrUpdate=firstBaseOrUpdate;
            this.lastUpdate=lastUpdate;
            this.sourceMedia=sourceMedia;
        }
        public CellVersion From => current;
        public FileVersion FirstUpdate => firstBaseOrUpdate;
        public CellVersion LastUpdate => lastUpdate;
        public MediaLocation SourceMedia => sourceMedia;

        /// <summary>
        /// A From with no value prints as unlisted. If the first file's version equals the last,
        /// only that version is printed; otherwise a first-last range is shown. Empty media adds no
        /// suffix.
        /// </summary>
        public override string ToString() => $"update from {(From.HasValue ? From.ToString() : "unlisted")} to "+
            (LastUpdate==FirstUpdate.Version? LastUpdate.ToString(): $"{FirstUpdate}-{LastUpdate}")+
                (SourceMedia.IsEmpty ? "" : $" from media {SourceMedia}");
    }
}
