namespace App {
    public sealed class BuildProgress {
        #region Construction

        #endregion

        #region Properties

        /// <summary>
        /// Reports busy in every stage except Done, so DiscoveringFiles and Cancelling both count
        /// as busy.
        /// </summary>
        public bool IsBusy => State != BuildState.Done;

        public BuildState State { get; internal set; }

        public int NumberDone { get; internal set; }

        public int TotalToDo { get; internal set; }

        public string LastFile { get; internal set; }

        public enum BuildState { DiscoveringFiles, CopyingFiles, BuildingCatalogs, Cancelling, RemovingOldExchangeSet, Done,
            // The package builder's steps under its own names.
            CopyCells = DiscoveringFiles, Parse = CopyingFiles, Clean = RemovingOldExchangeSet, MetaData = BuildingCatalogs,
            SpreadMeta = BuildingCatalogs, Final = Done, CleanUp = Cancelling }

        #endregion
    }
}
