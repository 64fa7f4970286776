/*
 * Keeps warning texts, duplicates included, in the order added. The list is created in the
 * constructor, so Warnings is never null.
 */
namespace App {
    using System.Collections.Generic;

    public sealed class WarningLog {
        #region Construction

        public WarningLog() {
            Warnings = new List<string>();
        }

        #endregion

        #region Properties

        public List<string> Warnings { get; private set; }

        public void AddWarning(string warning) {
            Warnings.Add(warning);
        }

        #endregion
    }
}
