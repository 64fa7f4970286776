/*
 * Holds one permit's name, provider GUID, user permit and permit text, built either from direct
 * values or from an XML element.
 */
using System;
using System.Xml.Linq;

namespace App {
    public sealed class PermitEntry : IPermitInfo {
        public string Name { get; private set; }

        public Guid Provider { get; private set; }

        public string UserPermit { get; private set; }

        public string PermitTxt { get; private set; }

        public PermitEntry() {
        }

        public PermitEntry(Guid provider, string name, string userpermit, string licencetext) {
            Provider = provider;
            Name = name;
            UserPermit = userpermit;
            PermitTxt = licencetext;
        }

        /// <summary>
        /// Missing NAME or UserPermit attributes become empty strings. A missing or malformed
        /// SerialValue makes Guid.Parse throw a FormatException.
        /// </summary>
        public static IPermitInfo ParsePermit(XElement file) {
            var permitEntry = new PermitEntry();

            permitEntry.Name = file.Attribute("NAME")?.Value ?? string.Empty;
            permitEntry.Provider = Guid.Parse(file.Attribute("SerialValue")?.Value ?? string.Empty);
            permitEntry.UserPermit = file.Attribute("UserPermit")?.Value ?? string.Empty;
            // Every space is removed from the element's text content before it is stored.
            permitEntry.PermitTxt = file.Value.Replace(" ", string.Empty);

                return permitEntry;
        }

    }
}
