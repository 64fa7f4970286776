/*
 * Manages an unpacked package and chooses among candidate chart cells. InstalledPackage holds a
 * version and root path, builds its ChartCell manifest lazily from itself, and deletes the root
 * directory on Dispose, or on Release when DisposeAfterInstallation is set. PackageManifest copies
 * text fields and optional numeric fields out of one element of a Node. PackageNode accepts
 * ChartCell candidates whose name matches, moves its latest base forward as it goes, and exposes
 * them sorted by Edition with leading ones skipped.
 */
namespace App {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Threading.Tasks.Dataflow;
  public sealed class InstalledPackage: System.IDisposable {
    private IPolicyVersion _version;
    private string _rootPath;
    private bool _disposeAfterInstallation;
    private System.Lazy<ChartCell> _manifest;
    /// <summary>
    /// Chains to the private constructor first so the lazy manifest exists before the setters run;
    /// the disposal flag comes from a constant, not from a parameter.
    /// </summary>
    public InstalledPackage(IPolicyVersion version, string rootPath) : this() {
      PackageVersionSetter.Set(this, version);
      PackageRootPathSetter.Set(this, rootPath);
      PackageDisposalSetter.Set(this, Constants.Get(1208) != 0);
    }
    private InstalledPackage() {
      _manifest = new System.Lazy<ChartCell>(new System.Func<ChartCell>(CreateManifest));
    }
    public IPolicyVersion Version {
      get { return _version; }
      internal set { _version = value; }
    }
    public string RootPath {
      get { return _rootPath; }
      internal set { _rootPath = value; }
    }
    public bool DisposeAfterInstallation {
      get { return _disposeAfterInstallation; }
      set { _disposeAfterInstallation = value; }
    }
    /// <summary>
    /// Checks that the directory exists before deleting it, so a call after the directory is gone
    /// does nothing.
    /// </summary>
    public void DeleteRootDirectory() {
      if (DirectoryPresence.Exists(PackageRootPath.Get(this))) { DirectoryRemoval.Delete(PackageRootPath.Get(this), Constants.Get(1204) != 0); }
    }
    public void Dispose() {
      DeleteRootDirectory();
    }
    ///<summary> Created on first access; may be accessed multiple times.
    ///</summary>
    public ChartCell Manifest {
      get { return LazyReader.Get(_manifest); }
    }
    /// <summary>
    /// Set once a package builder has taken the package.
    /// </summary>
    public bool IsConsidered { get; set; }
    /// <summary>
    /// Called when the package's files are no longer needed; deletes them if the package is to be
    /// disposed after installation.
    /// </summary>
    public void Release() {
      if (DisposeAfterInstallation) { Dispose(); }
    }
    /// <summary>
    /// Runs through the Lazy on the first Manifest read, so the load cost and any load error appear
    /// at that read rather than at construction.
    /// </summary>
    private ChartCell CreateManifest() {
      return ChartCell.LoadFromPackage(this);
    }
  }
  internal sealed class PackageManifest {
    internal string Identifier;
    internal string Title;
    internal string Summary;
    internal string Publisher;
    internal System.Nullable<double> MinimumValue;
    internal System.Nullable<double> MaximumValue;
    internal System.Nullable<double> StepValue;
    internal System.Nullable<double> OffsetValue;
    internal string Category;
    internal string Keywords;
    internal PackageManifest() { }
    /// <summary>
    /// Text fields are read unconditionally, but each numeric field is set only if its child is
    /// defined; an element with no step child leaves StepValue null rather than zero.
    /// </summary>
    internal PackageManifest(Node node) {
      ElementNode element = node.Content.FindElement(StringTable.Get(3045));
      Identifier = element.Child(StringTable.Get(3054)).AsText();
      Title = element.Child(StringTable.Get(3063)).AsText();
      Summary = element.Child(StringTable.Get(3072)).AsText();
      Publisher = element.Child(StringTable.Get(3081)).AsText();
      Category = element.Child(StringTable.Get(3090)).AsText();
      Keywords = element.Child(StringTable.Get(3099)).AsText();
      if (element.Child(StringTable.Get(3108)).IsDefined) { StepValue = new System.Nullable<double>(element.Child(StringTable.Get(3108)).AsDouble()); }
      if (element.Child(StringTable.Get(3117)).IsDefined) { MinimumValue = new System.Nullable<double>(element.Child(StringTable.Get(3117)).AsDouble()); }
      if (element.Child(StringTable.Get(3126)).IsDefined) { MaximumValue = new System.Nullable<double>(element.Child(StringTable.Get(3126)).AsDouble()); }
      if (element.Child(StringTable.Get(3135)).IsDefined) { OffsetValue = new System.Nullable<double>(element.Child(StringTable.Get(3135)).AsDouble()); }
    }
  }
  public sealed class PackageNode {
    private string _cellName;
    private IMetric _catCell;
    private Revision _versionOfLatestBase;
    private System.Collections.Generic.List<ChartCell> _candidates = new System.Collections.Generic.List<ChartCell>();
    public PackageNode(string cellName, CellFactory factory) {
      NodeCellNameSetter.Set(this, cellName);
      NodeCatCellSetter.Set(this, factory.FindItem(NodeCellName.Get(this)));
    }
    public string CellName {
      get { return _cellName; }
      set { _cellName = value; }
    }
    public IMetric CatCell {
      get { return _catCell; }
      set { _catCell = value; }
    }
    public PackagePolicy Policy { get; set; }
    /// <summary>
    /// Sorts by Edition ascending, then drops candidates from the front only while ShouldSkip
    /// holds; every candidate after the first kept one is kept. A new query is built on each read,
    /// so it reflects candidates added later.
    /// </summary>
    public System.Collections.Generic.IEnumerable<ChartCell> OrderedCandidates {
      get {
        System.Collections.Generic.List<ChartCell> candidates = _candidates;
        return System.Linq.Enumerable.SkipWhile<ChartCell>(System.Linq.Enumerable.OrderBy<ChartCell, Revision>(candidates, candidate => candidate.Edition), new System.Func<ChartCell, bool>(ShouldSkip));
      }
    }
    public bool HasSingleLatestBase { get { return DetermineHasSingleLatestBase(); } }
    /// <summary>
    /// Accepts a candidate only when its name matches and its edition equals the latest base or its
    /// update number is zero; an accepted candidate with an update application date becomes the new
    /// latest base, so call order decides which later candidates match.
    /// </summary>
    public bool TryAddCandidate(ChartCell candidate) {
      if (TextEquality.Same(ChartCellName.Read(candidate), NodeCellName.Get(this))) {
        if (RevisionEquality.AreEqual(candidate.Edition, NodeLatestBase.Get(this)) || ChartCellUpdateNumber.Get(candidate) == 0) {
          if (candidate.HasUpdateApplicationDate) { NodeLatestBaseSetter.Set(this, candidate.Edition); }
          CandidateListAppender.Add(_candidates, candidate);
          return Constants.Get(1212) != 0;
        }
      }
      return Constants.Get(1216) != 0;
    }
    internal Revision VersionOfLatestBase {
      get { return _versionOfLatestBase; }
      set { _versionOfLatestBase = value; }
    }
    /// <summary>
    /// Splits the ordered editions into runs where each minor follows the previous by a constant
    /// step; First throws if no candidate remains.
    /// </summary>
    private bool DetermineHasSingleLatestBase() {
      System.Collections.Generic.IEnumerable<ChartCell> candidates = OrderedCandidates;
      System.Collections.Generic.List<Revision> editions = System.Linq.Enumerable.ToList<Revision>(System.Linq.Enumerable.Select<ChartCell, Revision>(candidates, candidate => candidate.Edition));
      System.Collections.Generic.IEnumerable<System.Collections.Generic.IList<Revision>> series = CommonExtensions.ChunkWhile<Revision>(editions, (previous, next) => next.Minor == previous.Minor + Constants.Get(5272));
      Revision first = System.Linq.Enumerable.First<Revision>(editions);
      if (RevisionRefEquality.AreEqual(ref first, NodeLatestBase.Get(this))) { return System.Linq.Enumerable.Count<System.Collections.Generic.IList<Revision>>(series) == Constants.Get(1220); }
      return Constants.Get(1224) != 0;
    }
    /// <summary>
    /// Only a candidate at the latest base edition can be skipped, judged by its withdrawal value
    /// with null replaced by a constant default.
    /// </summary>
    private bool ShouldSkip(ChartCell candidate) {
      if (EditionEquality.AreEqual(candidate.Edition, NodeLatestBase.Get(this))) {
        System.Nullable<bool> edge = ChartCellWithdrawal.Get(candidate);
        return (NullableBoolValue.GetOrDefault(ref edge, Constants.Get(1228) != 0) ? 1 : 0) == Constants.Get(1232);
      }
      return Constants.Get(1236) != 0;
    }
  }
}
