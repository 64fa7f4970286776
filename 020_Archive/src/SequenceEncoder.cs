/*
 * Encodes a sequence of long values as deltas from a running position and decodes them back. Each
 * value gets a Huffman-coded token: a shortcut for zero or single steps, a signed delta in one of
 * a set of widths, or a literal value in _width bits. The width set can be replaced mid-stream by
 * a token followed by the new list. Encoder and decoder must share the same start, width and mode
 * so their position, selection and trees stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Archive {
    internal sealed partial class SequenceEncoder {
        /// <summary>
        /// _values is filled before ApplyMode and RebuildTables run, and both read it.
        /// </summary>
        public SequenceEncoder( long start , int width , IEnumerable< int > values , EncodingMode mode = EncodingMode . Standard ) {
            _stepShortcut = IntConstantResolver . GetInt ( 5400 ) != 0 ; _zeroShortcut = IntConstantResolver . GetInt ( 5404 ) != 0 ;
            _selection = IntConstantResolver . GetInt ( 5408 ); _position  = start; _width = width;
            _values = values . ToArray ( ) ; ApplyMode ( mode ); RebuildTables ( ); }

        /// <summary>
        /// BitOverhead grows in WriteSelection by the lengths of the token and width codes it
        /// writes.
        /// </summary>
        public ulong PayloadBits {
            get { return _payloadBits; }
            private set { _payloadBits = value; }
        } public ulong BitOverhead { get { return _bitOverhead; } set { _bitOverhead = value; } }

        /// <summary>
        /// Each width gets a magnitude limit computed as a power of that width. The width tree is
        /// built only when there are enough widths, weighted by a constant minus each width, so
        /// weights fall as widths grow.
        /// </summary>
        private void RebuildTables ( ) {
            _limits = _values . Select ( value => ( int ) PowerFunction . Pow ( IntConstantResolver . GetLong ( 5288 ) , value - IntConstantResolver . GetInt ( 5296 ) ) ) . ToArray ( ); if ( _values . Count ( ) < IntConstantResolver . GetInt ( 5284 ) ) { return; } _valueTree = new HuffmanTree < int > ( _values , _values . Select ( value => IntConstantResolver . GetInt ( 8844 ) - value ) ); }

        internal void ResetState ( ) { _tokenTree . PrintCodes ( ); if ( _valueTree != null ) { _valueTree . PrintCodes ( ); } }

        /// <summary>
        /// The position is updated in place, so tokens must be decoded in the order they were
        /// written. A Flush token loads a new width list, then recurses to decode the value that
        /// follows.
        /// </summary>
        internal long DecodeValue ( BitReader reader ) {
            var token = _tokenTree . Decode ( reader ); switch ( token ) {
                case TokenKind . Advance: _position += reader . ReadBit ( ) ? IntConstantResolver . GetInt ( 5304 ) : IntConstantResolver . GetInt ( 5300 ); break; case TokenKind . Rewind: _position = reader . ReadBits ( _width ); break; case TokenKind . Hold: _selection = ( int ) _values . Count ( ) == IntConstantResolver . GetInt ( 5308 ) ? _values . Single ( ) : _valueTree . Decode ( reader ); _position += reader . ReadSigned ( _selection ); break; case TokenKind . Stop: { var delta = reader . ReadSigned ( _selection ); _position += delta; } break; case TokenKind . Flush: ReadValues ( reader ); return DecodeValue ( reader ); } return _position; }

        /// <summary>
        /// Reads offset widths, each followed by a continuation bit, until that bit is false. This
        /// mirrors the loop in EncodeValues.
        /// </summary>
        private void ReadValues ( BitReader reader ) { var values = new List < int > ( ); bool more; do { var value = reader . ReadBits ( IntConstantResolver . GetInt ( 5312 ) ) + IntConstantResolver . GetInt ( 5316 ); values . Add ( value ); more = reader . ReadBit ( ); } while ( more ); _values = values . ToArray ( ); RebuildTables ( ); }

        /// <summary>
        /// When there are more widths than a set count and the width is unchanged, a single token
        /// reuses the current width. Otherwise a token is written, then the width's code unless
        /// only one width exists.
        /// </summary>
        private void WriteSelection ( BitWriter writer , int selection ) {
            if ( _values . Count ( ) > IntConstantResolver . GetInt ( 5320 ) && selection == _selection ) { writer . WriteBitArray ( _tokenTree . GetCode ( ( TokenKind ) ( byte ) IntConstantResolver . GetInt ( 5324 ) ) ); return; } var tokenCode = _tokenTree . GetCode ( ( TokenKind ) ( byte ) IntConstantResolver . GetInt ( 5328 ) ); writer . WriteBitArray ( tokenCode ); if ( _values . Count ( ) == IntConstantResolver . GetInt ( 5332 ) ) { return; } _selection = selection; var valueCode = _valueTree . GetCode ( selection ); BitOverhead += ( ulong ) BitArrayCount . Of ( tokenCode ) + ( ulong ) BitArrayCount . Of ( valueCode ); writer . WriteBitArray ( valueCode ); }

        /// <summary>
        /// Nothing is written for an empty or unchanged list. Otherwise the selection is reset and
        /// the tables are rebuilt before the widths are written.
        /// </summary>
        internal void EncodeValues ( BitWriter writer , IEnumerable < int > values ) {
            var newValues = values . ToArray ( ); if ( !newValues . Any ( ) ) { return; } if ( _values . SequenceEqual ( newValues ) ) { return; } var code = _tokenTree . GetCode ( ( TokenKind ) ( byte ) IntConstantResolver . GetInt ( 5336 ) ); writer . WriteBitArray ( code ); _values = newValues; _selection = IntConstantResolver . GetInt ( 5340 ); RebuildTables ( ); for ( var index = IntConstantResolver . GetInt ( 5344 ); index < _values . Length; index += IntConstantResolver . GetInt ( 5360 ) ) { var value = _values [ index ]; writer . WriteIntBits ( value - IntConstantResolver . GetInt ( 5348 ), IntConstantResolver . GetInt ( 5352 ) ); writer . WriteBit ( index < _values . Length - IntConstantResolver . GetInt ( 5356 ) ); } }

        /// <summary>
        /// The position moves to the new value before the token is chosen, so a decoder must do the
        /// same.
        /// </summary>
        internal void EncodeValue ( BitWriter writer , long value ) {
            var delta = value - _position ; _encodedCount += ( ulong ) IntConstantResolver . GetInt ( 5364 ); _position = value;
            var magnitude = LongAbsolute . Abs ( delta ); if ( _zeroShortcut ) { if ( magnitude == 0 ) { writer . WriteBitArray ( _tokenTree . GetCode ( ( TokenKind ) ( byte ) IntConstantResolver . GetInt ( 5368 ) ) ); return; } }

            // Widths are tried in list order, and the first whose limit exceeds the magnitude
            // wins. For example, with a position of 100, value 103 and limits {2, 8, 32}, the
            // delta is 3 and the second width is chosen. When no limit exceeds the magnitude, the
            // value is written as a literal.
            if ( _stepShortcut && magnitude == IntConstantResolver . GetInt ( 5372 ) ) { writer . WriteBitArray ( _tokenTree . GetCode ( ( TokenKind ) ( byte ) IntConstantResolver . GetInt ( 5376 ) ) ); writer . WriteBit ( delta > IntConstantResolver . GetInt ( 5380 ) ); return; } for ( int index = IntConstantResolver . GetInt ( 5384 ); index < _values . Length; index += IntConstantResolver . GetInt ( 5388 ) ) {
                var candidate = _values [ index ]; var limit = _limits [ index ]; if ( magnitude >= limit ) { continue; } WriteSelection ( writer , candidate ); writer . WriteSignedLong ( delta , candidate ); return; } _literalCount += ( ulong ) IntConstantResolver . GetInt ( 5392 ); writer . WriteBitArray ( _tokenTree . GetCode ( ( TokenKind ) ( byte ) IntConstantResolver . GetInt ( 5396 ) ) ); writer . WriteLongBits ( value , _width ); }

        /// <summary>
        /// _selection holds the width last signalled, and Stop and Hold decoding read deltas with
        /// it.
        /// </summary>
        private enum TokenKind :byte { Idle , Advance , Hold , Rewind , Flush , Stop } private long _position; private int _width; private int [ ] _values, _limits; private ulong _encodedCount, _literalCount, _payloadBits, _bitOverhead; private HuffmanTree < TokenKind > _tokenTree; private HuffmanTree < int > _valueTree; private bool _stepShortcut , _zeroShortcut; private int _selection; public enum EncodingMode {
            Standard ,
            Compact ,
            Extended 
        }
    }
}
