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
            public static readonly Selectors Default = BellHolder.Invoke();

            internal bool MatchesFilter(EntryItem item)
            {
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
                return InstanceHolder107.Get(series);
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
                SingletonHolder1372.Invoke(owner,
                    owner.GetBuildStateText(pageProgress));
                // Once paging stops, the remaining-time text is cleared and the return skips the
                // fraction and the estimate.
                if (!pageProgress.IsInProgress)
                {
                    StateHolder014.Invoke(owner,
                        EmbeddedDataReader.ReadInt32(4944) != 0);
                    SharedHolder021.Invoke(owner, string.Empty);
                    return;
                }
                // Both counts are cast to double, so a zero divisor yields NaN or infinity instead
                // of throwing; 30 of 120 gives 0.25.
                StaticHolder061.Invoke(owner,
                    (double)SharedHolder068.Get(pageProgress) /
                    (double)SharedHolder081.Get(pageProgress));
                StateHolder014.Invoke(owner,
                    EmbeddedDataReader.ReadInt32(4948) != 0);
                // The second argument is the difference of the two counts, e.g. 120 - 30 = 90. The
                // stopwatch goes by ref, so whatever the call leaves in it is kept for the next
                // page.
                TimeSpan? timeToCompletion = owner.EstimateRemainingTime(
                        SharedHolder068.Get(pageProgress),
                        SharedHolder081.Get(pageProgress)
                        - SharedHolder068.Get(pageProgress), ref stopwatch);
                // When this check fails, the remaining-time text keeps its last value.
                if(CobaltHolder.Invoke(ref timeToCompletion))
                {
                    SharedHolder021.Invoke(owner,
                        owner.FormatTimeRemaining(ImageScaler.Invoke(ref timeToCompletion)));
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
                // The total is set from the filtered list before any entry is added; an empty
                // folder sets it from an empty list and adds nothing.
                progress.SetTotal(StateHolder026.Get(files));
                foreach (string file in files)
                {
                    bool exist = progress.TryAdd(ScanEntry.FromPath(file));
                }
            }
        }
    }
}
