using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;
using Zalvedor.Draw;

namespace App
{
    /// <summary>
    /// Items kept in a balanced (AVL) tree ordered by latitude, so the items of an area are found
    /// by walking only the latitude band of the area and then testing each item's bounds.
    /// </summary>
    public sealed class AvlTree<T> where T : IIdentifiable
    {
        private sealed class Node
        {
            public Node(T item, double key)
            {
                Item = item;
                Key = key;
                Height = 1;
            }

            public T Item;
            public double Key;
            public int Height;
            public Node Left;
            public Node Right;
        }

        private readonly Func<T, Angle> _latitudeOf;
        private Node _root;

        public AvlTree(Func<T, Angle> latitudeOf)
        {
            _latitudeOf = latitudeOf;
        }

        public int Count { get; private set; }

        /// <summary>Adds the item; items with the same latitude are all kept.</summary>
        public void Add(T item)
        {
            _root = Insert(_root, new Node(item, _latitudeOf(item).Degrees));
            Count++;
        }

        /// <summary>The items whose latitude lies in the area's band and whose bounds meet the area.</summary>
        public IEnumerable<T> GetRange(ref CylRect area)
        {
            var found = new List<T>();
            if (area.IsEmpty)
            {
                return found;
            }
            double south = WgsPrimitives.ToDegrees(area.South);
            double north = WgsPrimitives.ToDegrees(area.North);
            Collect(_root, south, north, area, found);
            return found;
        }

        private static void Collect(Node node, double south, double north, CylRect area, List<T> found)
        {
            while (node != null)
            {
                if (node.Key < south)
                {
                    node = node.Right;
                }
                else if (node.Key > north)
                {
                    node = node.Left;
                }
                else
                {
                    Collect(node.Left, south, north, area, found);
                    if (node.Item.BoundingBox.Intersects(area))
                    {
                        found.Add(node.Item);
                    }
                    node = node.Right;
                }
            }
        }

        private static Node Insert(Node node, Node added)
        {
            if (node == null)
            {
                return added;
            }
            if (added.Key < node.Key)
            {
                node.Left = Insert(node.Left, added);
            }
            else
            {
                node.Right = Insert(node.Right, added);
            }
            return Balance(node);
        }

        private static int Height(Node node)
        {
            return node == null ? 0 : node.Height;
        }

        private static void Update(Node node)
        {
            node.Height = Math.Max(Height(node.Left), Height(node.Right)) + 1;
        }

        private static Node Balance(Node node)
        {
            Update(node);
            int balance = Height(node.Left) - Height(node.Right);
            if (balance > 1)
            {
                if (Height(node.Left.Left) < Height(node.Left.Right))
                {
                    node.Left = RotateLeft(node.Left);
                }
                return RotateRight(node);
            }
            if (balance < -1)
            {
                if (Height(node.Right.Right) < Height(node.Right.Left))
                {
                    node.Right = RotateRight(node.Right);
                }
                return RotateLeft(node);
            }
            return node;
        }

        private static Node RotateRight(Node node)
        {
            Node top = node.Left;
            node.Left = top.Right;
            top.Right = node;
            Update(node);
            Update(top);
            return top;
        }

        private static Node RotateLeft(Node node)
        {
            Node top = node.Right;
            node.Right = top.Left;
            top.Left = node;
            Update(node);
            Update(top);
            return top;
        }
    }
}
