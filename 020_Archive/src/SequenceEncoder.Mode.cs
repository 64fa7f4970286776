namespace Archive
{
    internal sealed partial class SequenceEncoder
    {
        /// <summary>
        /// Builds the token code tree for the mode. The weights only set the code lengths; the
        /// encoder and the decoder build the same tree from the same mode.
        /// </summary>
        private void ApplyMode(EncodingMode mode)
        {
            TokenKind[] tokens = { TokenKind.Idle, TokenKind.Advance, TokenKind.Hold, TokenKind.Rewind, TokenKind.Flush, TokenKind.Stop };
            int[] weights;
            switch (mode)
            {
                case EncodingMode.Compact:
                    // Mostly zero and unit steps.
                    weights = new[] { 16, 16, 4, 1, 1, 8 };
                    break;
                case EncodingMode.Extended:
                    // Frequent jumps, written as absolute positions.
                    weights = new[] { 2, 2, 8, 8, 1, 8 };
                    break;
                default:
                    // Mostly deltas that keep the previous width.
                    weights = new[] { 4, 4, 8, 1, 1, 16 };
                    break;
            }
            _tokenTree = new HuffmanTree<TokenKind>(tokens, weights);
        }
    }
}
