/*
 * Decides once, in the constructor, whether the catalogue needs refreshing and why, based on the
 * sync service's state. Checks run in a fixed order: never synced, older than 24 hours, no
 * reconciliation set, then pending records. The first check that matches sets the reason and
 * returns. Two read-only aliases expose the same answer under other names.
 */
namespace App {
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    
    
    internal sealed class UpdateChecker {
        
        private bool isUpdateRequired;
        
        private string updateReason;
        
        public UpdateChecker(ICatalogueSyncService lastUpdate) {
            try {
                if (!lastUpdate.HasBeenUpdated) {
                    this.UpdateReason = NoCatalogueText.GetText();
                    this.IsUpdateRequired = true;
                    return;
                }
                System.TimeSpan timeDifference = DateTime.Now.Subtract(lastUpdate.LastUpdateTime);
                // Strictly greater: a sync 30 hours ago gives a 30-hour span and triggers, while
                // exactly 24 hours does not.
                if ((timeDifference > TimeSpan.FromHours(24))) {
                    this.UpdateReason = string.Format(CatalogueOutdatedText.GetText(), SpanHours.Total(ref timeDifference));
                    this.IsUpdateRequired = true;
                    return;
                }
                ReconciliationSet blueMarble = lastUpdate.Reconciliation;
                if ((blueMarble == null)) {
                    this.UpdateReason = NoReconciliationText.GetText();
                    this.IsUpdateRequired = true;
                    return;
                }
                if (blueMarble.PendingRecords.Any()) {
                    this.UpdateReason = string.Format(ChartUpdatesText.GetText(), blueMarble.PendingRecords.Count());
                    this.IsUpdateRequired = true;
                    return;
                }
                // Reaching here means every check passed, so no update is needed and the reason is
                // empty rather than null.
                this.UpdateReason = string.Empty;
                this.IsUpdateRequired = false;
            } catch (Exception ex) {
                AppInfo.LogException(ex, UpdateErrorText.GetText(), "", "Lanbezo.LastUpdate");
                // Any exception forces an update; UpdateReason is not set here, so it stays null
                // unless a branch had already set it.
                this.IsUpdateRequired = true;
            }
        }
        
        public bool IsUpdateRequired {
            get {
                return this.isUpdateRequired;
            }
            private set {
                this.isUpdateRequired = value;
            }
        }
        
        public string UpdateReason {
            get {
                return this.updateReason;
            }
            private set {
                this.updateReason = value;
            }
        }
    
        /// <summary>IsUpdateRequired and UpdateReason under the names the export dialog reads.</summary>
        public bool UpdateRequired {
            get {
                return this.IsUpdateRequired;
            }
        }

        public string Justification {
            get {
                return this.UpdateReason;
            }
        }
    }
}
