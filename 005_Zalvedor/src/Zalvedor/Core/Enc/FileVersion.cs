namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// The version a file brings: a new base or edition (EN) or an update (ER). Files sort by
    /// their cell version, as CellVersion orders it.
    /// </summary>
    public readonly struct FileVersion : System.IComparable<FileVersion>
    {
        private readonly ApplicationProfile profile;
        private readonly CellVersion version;

        public FileVersion(ApplicationProfile profile, CellVersion version)
        {
            this.profile = profile;
            this.version = version;
        }

        public ApplicationProfile Profile => profile;

        public CellVersion Version => version;

        public bool IsBase => profile == ApplicationProfile.EN;

        public static FileVersion Base(CellVersion version) => new FileVersion(ApplicationProfile.EN, version);

        /// <summary>
        /// An update of the given edition.
        /// </summary>
        public static FileVersion Update(int edition) => new FileVersion(ApplicationProfile.ER, new CellVersion(edition, 0));

        public int CompareTo(FileVersion other) => version.CompareTo(other.version);

        public override string ToString() => $"{profile} {version.EditionNumber}.{version.UpdateNumber}";
    }
}
