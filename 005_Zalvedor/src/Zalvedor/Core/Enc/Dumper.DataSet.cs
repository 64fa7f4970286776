using System;
using System.IO;
using System.Linq;
using Zalvedor.Core.Enc.ProductSpecifications;

namespace Zalvedor.Core.Enc
{
    public static partial class Dumper
    {
        /// <summary>
        /// Writes the data set summary (name, version, record counts), then unless onlySummary
        /// every feature record and every vector record.
        /// </summary>
        static void Dump(TextWriter textWriter, IS57DataSet dataSet, IS57ProductSpecification productSpecification, bool bUKHO, bool onlySummary)
        {
            var dsid = dataSet.Identification;
            textWriter.WriteLine("Data set: " + dsid?.DataSetName);
            textWriter.WriteLine("Edition: " + dsid?.EditionNumber + " Update: " + dsid?.UpdateNumber);
            textWriter.WriteLine("Product specification: " + productSpecification?.Name);
            textWriter.WriteLine("Features: " + dataSet.FeatureCount);
            textWriter.WriteLine("Isolated nodes: " + dataSet.IsolatedVectorCount + " Connected nodes: " + dataSet.ConnectedVectorCount + " Edges: " + dataSet.VectorEdgeCount);
            if (onlySummary)
                return;

            foreach (var feature in dataSet.GetFeatures().OrderBy(f => f.Name))
                DumpFeatureRecord(textWriter, in feature, productSpecification, productSpecification, bUKHO);

            foreach (var vector in dataSet.GetVectors())
                Dump(textWriter, in vector, productSpecification, bUKHO);
        }
    }
}
