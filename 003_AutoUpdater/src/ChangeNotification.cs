namespace AutoUpdater {
  /// <summary>
  /// A collection of parameters that a <see cref="ChangeNotifiedEvent"/> can use to specify some additional information.
  /// </summary>
  public sealed class ChangeNotification {
    /// <summary>
    /// None is the default value, so an unset TypeOfChange reads as no change.
    /// </summary>
    public enum ChangeType {
      None,
      Added,
      Removed,
      Modified,
      Renamed,
      Moved,
      Copied,
      Replaced,
      Reset
    }
    /// <summary>
    /// Defaults to false; set it when the refresh comes from a user command.
    /// </summary>
    public bool UserCommandedRefresh { get; set; }
    public ChangeType TypeOfChange { get; set; }
  }
}
