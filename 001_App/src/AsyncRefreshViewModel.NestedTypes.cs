/*
 * Nested helpers for the view model: a selector holder whose methods read children, titles and
 * series paths and test entries against the app's filter key, and a per-load context that carries
 * the owner, directory, stopwatch and progress reporter. ScanFiles sets the reporter's total, then
 * offers it one entry per filtered file name. ProcessResult turns each page progress snapshot into
 * description, progress fraction, indeterminate flag and ETA text on the owner. Finish completes
 * the reporter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.Prism.Mvvm;

namespace App
{
    public sealed partial class AsyncRefreshViewModel : BindableBase
    {
        [Serializable]
        internal sealed class Selectors
        {
            public static Func<EntryItem, bool> FilePredicate;
            public static Func<ReflectedMember, IEnumerable<ManufacturerData>> GetChildren;
            public static Func<ManufacturerData, string> ItemName;
            public static Func<ISeries, string> PathOf;
            public static Func<ReflectedMember, IEnumerable<ManufacturerData>> GetChildrenOfSource;
            public static Func<ManufacturerData, string> ItemLabel;
            public static readonly Selectors Default = SelectorsFactory.Create();

            internal bool MatchesFilter(EntryItem item)
            {
                // The entry passes when ValueComparer reports that the value read through
                // SingletonHolder025 matches the current AppState.FilterKey.
                return ValueComparer.Invoke(SingletonHolder025.Get(item), AppState.FilterKey);
            }
            internal IEnumerable<ManufacturerData> SelectChildren(ReflectedMember member)
            {
                return member.ManufacturerData;
            }
            internal string SelectName(ManufacturerData data)
            {
                return data.Title;
            }
            internal string SelectPath(ISeries series)
            {
                return SeriesPath.Get(series);
            }
            internal IEnumerable<ManufacturerData> SelectSubItems(ReflectedMember member)
            {
                return member.ManufacturerData;
            }
            internal string SelectLabel(ManufacturerData data)
            {
                return data.Title;
            }
        }
        private sealed class LoadPageContext
        {
            internal void ProcessResult(PageProgress pageProgress)
            {
                ProcessDescriptionSetter.Set(owner,
                    owner.GetBuildStateText(pageProgress));
                // When no page is in progress, the indeterminate flag comes from a stored integer
                // being nonzero, the ETA text is cleared, and the progress fraction keeps its last
                // value.
                if (!pageProgress.IsInProgress)
                {
                    IndeterminateSetter.Set(owner,
                        EmbeddedDataReader.ReadInt32(4944) != 0);
                    EtaDescriptionSetter.Set(owner, string.Empty);
                    return;
                }
                // The counts are cast to double so the fraction is not truncated by integer
                // division; for example, 3 of 12 pages gives 0.25.
                ProgressSetter.Set(owner,
                    (double)PagesCompleted.Get(pageProgress) /
                    (double)PagesTotal.Get(pageProgress));
                IndeterminateSetter.Set(owner,
                    EmbeddedDataReader.ReadInt32(4948) != 0);
                // The estimator gets the completed and remaining counts (3 and 12 - 3 = 9 in the
                // example), and the stopwatch is passed by ref so the estimator may reuse or
                // replace the shared timer across calls.
                TimeSpan? timeToCompletion = owner.EstimateRemainingTime(
                        PagesCompleted.Get(pageProgress),
                        PagesTotal.Get(pageProgress)
                        - PagesCompleted.Get(pageProgress), ref stopwatch);
                // ETA text changes only when an estimate exists; otherwise the previous text
                // stays.
                if(OptionalSpanCheck.HasValue(ref timeToCompletion))
                {
                    EtaDescriptionSetter.Set(owner,
                        owner.FormatTimeRemaining(OptionalSpanValue.Get(ref timeToCompletion)));
                }
            }

            internal void Finish()
            {
                progress.Complete();
            }

            public AsyncRefreshViewModel owner;
            public string directory;
            public Stopwatch stopwatch;
            public ScanProgressReporter progress;

            internal void ScanFiles()
            {
                List<string> files = owner.GetFilteredNames(directory);
                // The total is set before any entry is added, so progress is measured against the
                // full filtered count.
                progress.SetTotal(StringListCount.Get(files));
                foreach (string file in files)
                {
                    progress.TryAdd(ScanEntry.FromPath(file));
                }
            }
        }
    }
}
