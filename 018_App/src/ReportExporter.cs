/*
 * Builds a RecordFile of PackageManifest entries from a list of PackageNode objects and writes it
 * to a file. ExportToFile adds a header entry, picks combined or separate layout from the Toggle,
 * then saves the document. Both layouts skip packages with no candidate cells. For each cell they
 * settle a shared-instance flag from the cell or the package policy, and AddCellEntry turns that
 * flag into the instance number inside the Keywords fragment. Combined mode gives a package one
 * identifier and de-duplicates its files, while separate mode gives each cell an edition-specific
 * identifier and lists every cell's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App
{
    internal sealed class ReportExporter
    {
        public void ExportToFile(string fileName, List<PackageNode> packages,
                                                        CellFactory cellFactory, Toggle ucsxExportMode)
        {
            var xcsxXmlDocument = new RecordFile();
            var version = "1.2";
            // The header is added before any package entries, so it is always the first entry in
            // the saved document. The same version string is passed on as every entry's Summary.
            xcsxXmlDocument.Add(new PackageManifest
                {
                    Identifier = "CATCOV",
                    Summary = version,
                    Publisher = "C",
                    Keywords = "y"
                });

            if (ucsxExportMode == Toggle.Combined)
            {
                ExportCombined(packages, cellFactory, xcsxXmlDocument, version);
            }
            else if (ucsxExportMode == Toggle.Separate)
            {
                ExportSeparate(packages, cellFactory, xcsxXmlDocument, version);
            }
            else
            {
                // Any other Toggle value throws here, before File.Create runs, so no output file
                // is created or overwritten.
                throw new ArgumentOutOfRangeException("ucsxExportMode", ucsxExportMode, "Unknown Ucsx Export Mode: "+ ucsxExportMode.ToString());
            }

            // File.Create replaces an existing file. The using block disposes the stream even if
            // Save throws.
            using (var stream = File.Create(fileName))
            {
                xcsxXmlDocument.Save(stream);
            }
        }

        private void ExportCombined(List<PackageNode> packages, 
                                                        CellFactory cellFactory, 
                                                        RecordFile document, string version)
        {
            foreach (var package in packages)
            {
                cellFactory.FindItem(package.CellName);

                var firstCell = package.OrderedCandidates.FirstOrDefault();
                // A package with no candidates adds no entries at all, not even for its files.
                if (firstCell == null) continue;

                var prefix = firstCell.Prefix;
                var code = package.CellName;
                // Example: a first candidate with Prefix "A" and Number 5 in a package with
                // CellName "B" gives "AB5". Every cell and file in this package shares that base.
                var baseIdentifier = prefix + code + firstCell.Number.ToString();

                foreach (var cell in package.OrderedCandidates)
                {
                    // The flag is resolved in order. An explicit value on the cell wins, then the
                    // first policy version whose Edition equals the cell's, and otherwise it stays
                    // false.
                    var sharedInstance = false;
                    if (cell.SharedInstance.HasValue)
                    {
                        sharedInstance = cell.SharedInstance.Value;
                    }
                    else if (package.Policy != null)
                    {
                        var policyVersion = package.Policy.Versions.FirstOrDefault(v => v.Edition == cell.Edition);
                        if (policyVersion != null)
                        {
                            sharedInstance = policyVersion.SharedInstance;
                        }
                    }

                    AddCellEntry(document, version, baseIdentifier, cell, sharedInstance);
                }

                // Files from all candidates are merged. The Tuple compares Category and Name by
                // value, and DistinctBy keeps the first occurrence in candidate order.
                foreach (var file in package.OrderedCandidates.SelectMany(candidate => candidate.files).DistinctBy(f => Tuple.Create(f.Category, f.Name)))
                {
                    var entry = new PackageManifest
                    {
                        Identifier = baseIdentifier + "." + file.Name,
                        Summary = version,
                        Publisher = file.Publisher,
                        Category = file.Category
                    };
                    document.Add(entry);
                }
            }
        }

        private void AddCellEntry(RecordFile document, string version,             
                                                        string baseIdentifier, ChartCell cell, bool sharedInstance)
        {
            var entry = new PackageManifest()
            {
                Identifier = baseIdentifier + "." + cell.Name + cell.Extension,
                Title = "",
                Summary = version,
                Publisher = cell.Producer,
                Category = cell.Category,
                Keywords = BuildExtendedFeature(sharedInstance ? 0 : cell.Number, cell.FeatureType, ChartCell.FormatDate(cell.IssueDate), ChartCell.FormatDate(cell.UpdateDate)),
                MinimumValue = cell.Minimum,
                MaximumValue = cell.Maximum,
                StepValue = cell.Step,
                OffsetValue = cell.Offset
            };
            document.Add(entry);
        }

        private void ExportSeparate(List<PackageNode> packages, 
                                                        CellFactory cellFactory, 
                                                        RecordFile document, string version)
        {
            foreach (var package in packages)
            {
                cellFactory.FindItem(package.CellName);

                var firstCell = package.OrderedCandidates.FirstOrDefault();
                if (firstCell == null) continue;

                foreach (var cell in package.OrderedCandidates)
                {
                    // Prefix and number always come from the first candidate, not the current
                    // cell. Only the major edition varies. For example, "AB5" with Major 2 gives
                    // "AB52".
                    var prefix = firstCell.Prefix;
                    var code = package.CellName;
                    var number = firstCell.Number.ToString();
                    var edition = cell.Edition.Major;
                    var identifier = prefix + code + number + edition.ToString();

                    var sharedInstance = false;
                    if (cell.SharedInstance.HasValue)
                    {
                        sharedInstance = cell.SharedInstance.Value;
                    }
                    else if (package.Policy != null)
                    {
                        var policyVersion = package.Policy.Versions.FirstOrDefault(
                                  v => v.Edition == cell.Edition);
                        if (policyVersion != null)
                        {
                            sharedInstance = policyVersion.SharedInstance;
                        }
                    }

                    AddCellEntry(document, version, identifier, cell, sharedInstance);

                    // Files are not de-duplicated here. A file that several cells list is added
                    // once per cell, each time under that cell's identifier.
                    foreach (var file in cell.files)
                    {
                        var entry = new PackageManifest()
                        {
                            Identifier = identifier + "." + file.Name,
                            Summary = version,
                            Publisher = file.Publisher,
                            Category = file.Category
                        };
                        document.Add(entry);

                    }
                }
            }
        }

        /// <summary>
        /// Example: instanceId 0, featureTypeCode 3 and a blank startDate give an ExtendedFeature
        /// with InstanceIdentifier 0, FeatureTypeCode 3 and an Attribute whose name is endDate.
        /// </summary>
        private string BuildExtendedFeature(int instanceId, int featureTypeCode, string startDate, string endDate)
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("<ExtendedFeature>");
            builder.Append("<InstanceIdentifier>" + instanceId + "</InstanceIdentifier>");
            builder.Append("<FeatureTypeCode>" + featureTypeCode + "</FeatureTypeCode>");
            // The FeatureName element is left out when startDate is null, empty or whitespace.
            if (!String.IsNullOrWhiteSpace(startDate))
            {
                builder.Append("<FeatureName>" + startDate + "</FeatureName>");
            }

            // The Attribute element is written unconditionally, even when endDate is null or
            // empty.
            builder.Append("<Attribute name=\"" + endDate + "\">");
            builder.Append("</Attribute></ExtendedFeature>");
            return builder.ToString();
        }
    }
}
