namespace App
{
    /// <summary>
    /// Explicit values keep each phase's number fixed if members are reordered.
    /// </summary>
    public enum InstallPhase
    {
        DiscInsert = 0,
        FolderChoice = 1,
        Progress = 2,
        Complete = 3,
        Failed = 4,
        Cancelled = 5,
        // The names the import view model uses for the same phases.
        DriveNotFound = DiscInsert,
        ImportCheck = FolderChoice,
        Processing = Progress,
        Completed = Complete,
    }
}
