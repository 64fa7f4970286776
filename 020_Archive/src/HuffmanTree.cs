/*
 * Builds a binary prefix-code tree from paired symbols and weights by repeatedly merging the two
 * lightest nodes. It then maps symbols to bit codes and bit sequences back to symbols. Encoding
 * searches the tree depth-first for the symbol's leaf, with a left step as false and a right step
 * as true, and caches each found code under a lock. Decoding walks from the root one bit at a
 * time, from a bool sequence or a BitReader, and DecodeAll yields symbols until it meets the stop
 * symbol or the reader runs out of bits.
 */
using Zalvedor.Core.S63.Permits;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Archive
{
    public sealed class HuffmanTree<TSymbol>
    {
        internal sealed class Node
        {
            public TSymbol Symbol { get; }

            public int Weight { get; }

            public Node LeftChild { get; }

            public Node RightChild { get; }

            public Node(TSymbol symbol, int weight, Node leftChild, Node rightChild)
            {
                Symbol = symbol;
                Weight = weight;
                LeftChild = leftChild;
                RightChild = rightChild;
            }

            /// <summary>
            /// Each branch gets its own copy of the path so far, so the left and right searches
            /// never share bits. A left match wins over a right one, and null means the symbol is
            /// not below this node.
            /// </summary>
            public List<bool> FindCode(TSymbol symbol, List<bool> code)
            {
                if (IsLeaf)
                {
                    if (!symbol.Equals(Symbol))
                    {
                        return null;
                    }
                    return code;
                }
                List<bool> leftResult = null;
                List<bool> rightResult = null;
                if (LeftChild != null)
                {
                    List<bool> leftCode = new List<bool>();
                    leftCode.AddRange(code);
                    leftCode.Add(false);
                    leftResult = LeftChild.FindCode(symbol, leftCode);
                }
                if (RightChild != null)
                {
                    List<bool> rightCode = new List<bool>();
                    rightCode.AddRange(code);
                    rightCode.Add(true);
                    rightResult = RightChild.FindCode(symbol, rightCode);
                }
                return leftResult ?? rightResult;
            }

            public bool IsLeaf => LeftChild == null && RightChild == null;
        }

        /// <summary>
        /// Shared by every GetCode call and guarded by locking on the dictionary itself.
        /// </summary>
        private readonly Dictionary<TSymbol, BitArray> cachedSymbolToCodeTable = new Dictionary<TSymbol, BitArray>();

        public HuffmanTree(IEnumerable<TSymbol> symbols, IEnumerable<int> symbolWeights)
        {
            CreateTree(symbols, symbolWeights);
        }

        internal Node Root { get; private set; }

        private void CreateTree(IEnumerable<TSymbol> symbols, IEnumerable<int> symbolWeights)
        {
            // Zip stops at the shorter sequence, so extra symbols or weights are dropped.
            List<Node> nodes = symbols
                .Zip(symbolWeights, (symbol, weight) => Tuple.Create(symbol, weight))
                .Select(pair => new Node(pair.Item1, pair.Item2, null, null))
                .ToList();
            while (nodes.Count > 1)
            {
                // OrderBy is stable and merged nodes are appended, so among equal weights earlier
                // nodes come first. For weights 1,1,2, the two 1s merge into a 2, and the leaf 2
                // is then taken before the merged 2.
                List<Node> ordered = nodes.OrderBy(node => node.Weight).ToList();
                Node first = ordered[0];
                Node second = ordered[1];
                nodes.Remove(first);
                nodes.Remove(second);
                // Interior nodes hold default(TSymbol), and the lighter node becomes the left
                // (false) child.
                nodes.Add(new Node(default(TSymbol), first.Weight + second.Weight, first, second));
            }
            // Single throws when there were no pairs. With one pair the root is a leaf and its
            // code is empty.
            Root = nodes.Single();
        }

        internal void PrintCodes()
        {
            PrintNode("", Root);
        }

        private void PrintNode(string indent, Node node)
        {
            if (!node.IsLeaf)
            {
                PrintNode($"{indent} L->", node.LeftChild);
                PrintNode($"{indent} R->", node.RightChild);
            }
            else
            {
                Console.WriteLine($"{indent}{node.Symbol}");
            }
        }

        public BitArray GetCode(TSymbol symbol)
        {
            // On a cache miss TryGetValue sets result to null, so an unknown symbol returns null
            // rather than this array.
            BitArray result = new BitArray(new bool[] { });

            lock (cachedSymbolToCodeTable)
            {
                if (cachedSymbolToCodeTable.TryGetValue(symbol, out result))
                {
                    return result;
                }
            }

            // The search runs outside the lock, so two threads may build the same code. The
            // ContainsKey check keeps only the first one.
            List<bool> code = Root.FindCode(symbol, new List<bool>());
            if (code != null)
            {
                result = new BitArray(code.ToArray());

                lock (cachedSymbolToCodeTable)
                {
                    if (!cachedSymbolToCodeTable.ContainsKey(symbol))
                    {
                        cachedSymbolToCodeTable.Add(symbol, result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns whether the bits end exactly on a leaf, plus that leaf's symbol. For
        /// {false,true} it steps left and then right; a bit path that stops at an interior node or
        /// leaves the tree returns false.
        /// </summary>
        private Tuple<bool, TSymbol> GetValue(Node root, bool[] code)
        {
            if (code.Length == 0)
            {
                if (root.IsLeaf)
                {
                    return Tuple.Create(true, root.Symbol);
                }
                else
                {
                    return Tuple.Create(false, default(TSymbol));
                }
            }
            else
            {
                Node next = code.First() ? root.RightChild : root.LeftChild;
                if (next == null)
                {
                    return Tuple.Create(false, default(TSymbol));
                }
                else
                {
                    return GetValue(next, code.Skip(1).ToArray());
                }
            }
        }

        public TSymbol Decode(IEnumerable<bool> code)
        {
            // Yields default(TSymbol) when the bits do not end on a leaf.
            return GetValue(Root, code.ToArray()).Item2;
        }

        /// <summary>
        /// A single-leaf tree returns its symbol without reading any bits. A step onto a missing
        /// child ends the loop and throws.
        /// </summary>
        internal TSymbol Decode(BitReader buffer)
        {
            Node current = Root;
            do
            {
                if (current.IsLeaf)
                {
                    return current.Symbol;
                }
                current = !buffer.NextIsSet() ? current.LeftChild : current.RightChild;
            }
            while (current != null);
            throw DamagedDataException.Create();
        }

        /// <summary>
        /// Lazy: bits are read only as the caller enumerates. Each new bit triggers a fresh walk
        /// from the root, and the path is cleared after every symbol. The stop symbol is not
        /// yielded, and bits left over at the end are discarded.
        /// </summary>
        internal IEnumerable<TSymbol> DecodeAll(BitReader buffer, TSymbol stopSymbol)
        {
            List<bool> code = new List<bool>();
            do
            {
                code.Add(buffer.NextIsSet());
                Tuple<bool, TSymbol> result = GetValue(Root, code.ToArray());
                if (result.Item1)
                {
                    if (result.Item2.Equals(stopSymbol))
                    {
                        yield break;
                    }
                    yield return result.Item2;
                    code.Clear();
                }
            }
            while (buffer.HasMoreBits);
        }
    }
}
