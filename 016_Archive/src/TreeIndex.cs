using System;
using System.Collections.Generic;
using System.Text;

namespace Archive
{
    /// <summary>
    /// Index of tagged entries read from fixed-width text, kept as a tree.
    /// </summary>
    public sealed class TreeIndex : Frame
    {

        private readonly string name3;

        private readonly string source;

        private TreeNode rootNode;

        private int foundDepth;

        /// <summary>
        /// Create a new TreeIndex instance.
        /// </summary>
        /// <param name="fileName">The name passed on to the base frame.</param>
        /// <param name="data">The array of binary data passed on to the base frame.</param>
        /// <param name="name3">The name kept by this index.</param>
        /// <param name="source">The fixed-width text the tree is built from.</param>
        /// <param name="recordSize">Width of each tag and content entry.</param>
        public TreeIndex(string fileName, byte[] data, string name3, string source, int recordSize) : base(fileName, data)
        {
            this.name3 = name3;
            this.source = source;
            ReadTree(recordSize);
        }

        /// <summary>
        /// The name kept by this index.
        /// </summary>
        public string Name3 => name3;

        /// <summary>
        /// The fixed-width text the tree is built from.
        /// </summary>
        public string Source => source;

        /// <summary>
        /// Constructs the tree from the source text.
        /// </summary>
        private void ReadTree(int recordSize)
        {
            // Each pass reads a tag and then a content entry, each recordSize characters wide, so
            // the length must divide evenly or the Substring calls run past the end. A recordSize
            // of zero makes the divisor zero and throws DivideByZeroException here.
            if (source.Length % (recordSize * ResourceBlob.ReadInt32(800)) != 0)
            {
                throw new Exception(string.Format(PackedStringReader.ReadString(2948), (object)recordSize, source));
            }

            var offset = ResourceBlob.ReadInt32(804);

            // When the source is empty the loop never runs and rootNode stays null.
            while (offset < source.Length)
            {
                var tag = source.Substring(offset, recordSize);
                offset += recordSize;

                var content = source.Substring(offset, recordSize);
                offset += recordSize;

                // Only the first pair makes the root, and that pair's content becomes the root's
                // first child.
                if (rootNode == null)
                {
                    rootNode = new TreeNode(tag, content);

                    continue;
                }

                // Every later tag must already exist in the tree, either as an earlier tag or as
                // an earlier content entry. Otherwise the pair cannot be placed and reading stops.
                // This means entries must come in parent-before-child order.
                var existed = FindNode(rootNode, tag);

                if (existed == null)
                {
                    throw new ArgumentException(PackedStringReader.ReadString(3128));
                }
                else
                {
                    // If a tag occurs more than once, FindNode returns only the first match, so
                    // all new children attach to that node.
                    existed.Children.Add(new TreeNode(content));
                }
            }
        }

        /// <summary>
        /// Searches for the indicated item.
        /// Return the first item which has a matching name.
        /// </summary>
        /// <param name="tree">The tree to search.</param>
        /// <param name="name">The name of the item to find.</param>
        /// <returns>A reference to the node if found or null if there is no matching item.</returns>
        private TreeNode FindNode(TreeNode tree, string name)
        {
            // This is a depth-first, pre-order search that stops at the first hit. A node is
            // checked before its children, and earlier children are checked before later ones.
            if (tree.Key == name)
            {
                return tree;
            }

            foreach (var item in tree.Children)
            {
                var result = FindNode(item, name);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// The text grows by one recursion level per tree level, and each child is rendered with a
        /// larger indent than its parent.
        /// </summary>
        private string RecursionToString(TreeNode tree, int indent)
        {
            if (tree == null)
            {
                return string.Empty;
            }

            var buf = new StringBuilder();

            buf.Append(PackedStringReader.ReadString(897));

            for (var i = ResourceBlob.ReadInt32(808); i <= indent - ResourceBlob.ReadInt32(816); i += ResourceBlob.ReadInt32(812))
            {
                buf.Append(PackedStringReader.ReadString(3217));
            }

            if (indent >= ResourceBlob.ReadInt32(820))
            {
                buf.Append(PackedStringReader.ReadString(3226));
            }

            buf.Append(tree.Key + Environment.NewLine);

            // Children are written in the order they were added, which is the order their pairs
            // appear in the source.
            foreach (var node in tree.Children)
            {
                buf.Append(RecursionToString(node, indent + ResourceBlob.ReadInt32(824)));
            }

            if (indent == ResourceBlob.ReadInt32(828) && tree.Children.Count > ResourceBlob.ReadInt32(832))
            {
                buf.Append(PackedStringReader.ReadString(3235) + Environment.NewLine);
            }

            return buf.ToString();
        }

        /// <summary>
        /// Returns a string representation of the index.
        /// </summary>
        public override string ToString()
        {
            var parts = new string[ResourceBlob.ReadInt32(836)];
            parts[ResourceBlob.ReadInt32(840)] = base.ToString();
            parts[ResourceBlob.ReadInt32(844)] = PackedStringReader.ReadString(3248);
            parts[ResourceBlob.ReadInt32(848)] = Name3;
            parts[ResourceBlob.ReadInt32(852)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(856)] = RecursionToString(rootNode, ResourceBlob.ReadInt32(860));
            parts[ResourceBlob.ReadInt32(864)] = Environment.NewLine;

            return string.Concat(parts);
        }

        /// <summary>
        /// Returns either a line-by-line report (if doShow is true) or a compact summary of the settings and the tree.
        /// </summary>
        public override string Render(bool doShow)
        {
            StringBuilder buf;
            // Both branches print the same settings and the same tree. Only the layout differs:
            // one item per line here, or a compact run of values below.
            if (doShow)
            {
                buf = new StringBuilder();
                buf.AppendLine(PackedStringReader.ReadString(3273));

                var headerParts = new string[ResourceBlob.ReadInt32(868)];
                headerParts[ResourceBlob.ReadInt32(872)] = PackedStringReader.ReadString(3346);
                // The numeric value and the name of the Header setting are printed side by side.
                headerParts[ResourceBlob.ReadInt32(876)] = ((int)Header).ToString();
                headerParts[ResourceBlob.ReadInt32(880)] = PackedStringReader.ReadString(3397);
                headerParts[ResourceBlob.ReadInt32(884)] = Header.ToString();
                headerParts[ResourceBlob.ReadInt32(888)] = PackedStringReader.ReadString(3400);
                buf.AppendLine(string.Concat(headerParts));

                var bodyParts = new string[ResourceBlob.ReadInt32(892)];
                bodyParts[ResourceBlob.ReadInt32(896)] = PackedStringReader.ReadString(3403);
                bodyParts[ResourceBlob.ReadInt32(900)] = ((int)Body).ToString();
                bodyParts[ResourceBlob.ReadInt32(904)] = PackedStringReader.ReadString(3397);
                bodyParts[ResourceBlob.ReadInt32(908)] = Body.ToString();
                bodyParts[ResourceBlob.ReadInt32(912)] = PackedStringReader.ReadString(3400);
                buf.AppendLine(string.Concat(bodyParts));

                buf.AppendLine(PackedStringReader.ReadString(3444) + new string(PaddingChars));
                buf.AppendLine(string.Format(PackedStringReader.ReadString(3493), TextSeparator.ToString(), Terminator.ToString()));
                buf.AppendLine(PackedStringReader.ReadString(3542) + new string(Separators));
                buf.AppendLine(PackedStringReader.ReadString(3605) + Name3);
                buf.AppendLine(PackedStringReader.ReadString(3656));
                buf.AppendLine(RecursionToString(rootNode, ResourceBlob.ReadInt32(916)));

                return buf.ToString();
            }

            var parts = new string[ResourceBlob.ReadInt32(920)];
            parts[ResourceBlob.ReadInt32(924)] = PackedStringReader.ReadString(3697);
            parts[ResourceBlob.ReadInt32(928)] = ((int)Header).ToString();
            parts[ResourceBlob.ReadInt32(932)] = ((int)Body).ToString();
            parts[ResourceBlob.ReadInt32(936)] = PackedStringReader.ReadString(3728);
            parts[ResourceBlob.ReadInt32(940)] = TextSeparator.ToString();
            parts[ResourceBlob.ReadInt32(944)] = Terminator.ToString();
            parts[ResourceBlob.ReadInt32(948)] = new string(Separators);
            parts[ResourceBlob.ReadInt32(952)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(956)] = PackedStringReader.ReadString(3733);
            parts[ResourceBlob.ReadInt32(960)] = Name3;
            parts[ResourceBlob.ReadInt32(964)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(968)] = PackedStringReader.ReadString(3774);
            parts[ResourceBlob.ReadInt32(972)] = Environment.NewLine;
            parts[ResourceBlob.ReadInt32(976)] = RecursionToString(rootNode, ResourceBlob.ReadInt32(980));

            return string.Concat(parts);
        }

        /// <summary>
        /// Returns the depth recorded for the given tag in the tree.
        /// </summary>
        /// <param name="tag">The tag to look for.</param>
        public int DepthOf(string tag)
        {
            foundDepth = 0;

            if (rootNode.Key == tag)
            {
                return foundDepth;
            }

            // The root itself is never searched as a child. Depth counting starts from the root's
            // direct children.
            foreach (var node in rootNode.Children)
            {
                FindDepth(tag, node, ResourceBlob.ReadInt32(984));
            }

            // A zero result is treated as not found, so a depth of zero can never be returned from
            // this path.
            if (foundDepth == 0)
            {
                throw new Exception(PackedStringReader.ReadString(3805) + tag);
            }

            return foundDepth;
        }

        /// <summary>
        /// Search the passed tree node looking for sub nodes with a tag corresponding to the passed string and records its depth.
        /// </summary>
        /// <param name="tag">The tag to look for.</param>
        /// <param name="tree">The node to search.</param>
        /// <param name="depth">The depth of the passed node.</param>
        private void FindDepth(string tag, TreeNode tree, int depth)
        {
            // The search does not stop across siblings. If the tag occurs more than once, the last
            // match visited decides foundDepth.
            if (tree.Key == tag)
            {
                foundDepth = depth;
                return;
            }

            foreach (var node in tree.Children)
            {
                // Each level down adds the same step to the depth passed to the children.
                FindDepth(tag, node, depth + ResourceBlob.ReadInt32(988));
            }
        }

        /// <summary>
        /// A node holds only a key and its ordered children. Content entries become leaf keys, and
        /// they can later gain children if a later pair uses them as a tag.
        /// </summary>
        private sealed class TreeNode
        {
            public readonly string Key;

            public readonly List<TreeNode> Children = new List<TreeNode>();

            public TreeNode(string key)
            {
                Key = key;
            }

            /// <summary>
            /// This form always starts the node with exactly one child built from the content.
            /// </summary>
            public TreeNode(string key, string content)
            {
                Children = new List<TreeNode>();
                Key = key;
                Children.Add(new TreeNode(content));
            }
        }
    }
}
