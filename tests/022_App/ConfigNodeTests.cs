using System.Runtime.CompilerServices;
using System.Xml;
using App;
using Xunit;

namespace Tests
{
    public class ConfigNodeTests
    {
        private static XmlDocument Load(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        // The operation parser reads hidden values, so the node is put together by hand.
        private static DocumentLoader.OperationNode RemoveAllNode(string elementPath, params (string, string)[] attributes)
        {
            var operation = (XmlPatchOperation)RuntimeHelpers.GetUninitializedObject(typeof(XmlPatchOperation));
            typeof(XmlPatchOperation).GetProperty("Operation").SetValue(operation, XmlPatchOperation.OperationKind.RemoveAll);
            var node = new DocumentLoader.OperationNode();
            typeof(DocumentLoader.OperationNode).GetProperty("Operation").SetValue(node, operation);
            typeof(DocumentLoader.TreeNode).GetProperty("ElementPath").SetValue(node, elementPath);
            var list = (System.Collections.Generic.List<System.Tuple<string, string>>)typeof(DocumentLoader.OperationNode)
                .GetField("attributes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(node);
            foreach (var (name, value) in attributes)
                list.Add(System.Tuple.Create(name, value));
            return node;
        }

        [Fact]
        public void RemoveAll_RemovesOnlyElementsCarryingTheGivenAttributes()
        {
            var doc = Load("<c><add key='a' v='1'/><add key='b' v='1'/><add key='c' v='2'/><other/></c>");

            new ConfigNode(doc.DocumentElement).Apply(RemoveAllNode("add", ("v", "1")));

            Assert.Equal("<c><add key=\"c\" v=\"2\" /><other /></c>", doc.DocumentElement.OuterXml);
        }

        [Fact]
        public void Child_WithPlainLocatorSelectsTheNamedElement()
        {
            var doc = Load("<c><add key='a'/><add key='b'/></c>");

            new ConfigNode(doc.DocumentElement)
                .Child(new DocumentLoader.NamedNode("add", "comment.text:/@key='b')"))
                .Apply(RemoveAllNode("."));

            Assert.Equal("<c><add key=\"a\" /></c>", doc.DocumentElement.OuterXml);
        }
    }
}
