// DataForm and DataDescriptiveFieldArea are the names other files give to Phase and TagKind.
global using DataForm = Archive.Phase;
global using DataDescriptiveFieldArea = Archive.TagKind;

namespace Archive
{
    /// <summary>
    /// The kind of one subfield, picked by ParsedField from the first character of its format
    /// control. The readers and writers name the same kinds by what they hold (text, integer,
    /// real, bytes, binary).
    /// </summary>
    public enum Phase
    {
        laState = 0,
        fixedState = 1,
        variableState = 2,
        mvbState = 3,
        numericState = 4,
        loqState = 5,

        None = laState,
        Text = laState,
        Alpha = fixedState,
        Integer = fixedState,
        Theta = variableState,
        Binary = variableState,
        Epsilon = mvbState,
        Bytes = mvbState,
        Beta = numericState,
        Real = numericState,
    }

    /// <summary>
    /// The form of a binary subfield, read from the second character of its format control.
    /// </summary>
    public enum NumericKind
    {
        None = 0,
        Unsigned = 1,
        Signed = 2,
        FixedPoint = 3,
        FloatingPoint = 4,
        Complex = 5,

        IntegerFormat = Unsigned,
        CharacterSet = Signed,
    }

    /// <summary>
    /// Data structure code of a field, the first character of its field controls.
    /// </summary>
    public enum TagKind
    {
        Elementary = 0,
        Vector = 1,
        Repeating = 2,
        Binary = 3,

        Data = Elementary,
        Compound = Vector,
    }

    /// <summary>
    /// Data type code of a field, the second character of its field controls.
    /// </summary>
    public enum FrameBody
    {
        CharacterString = 0,
        ImplicitPoint = 1,
        ExplicitPoint = 2,
        ExplicitPointScaled = 3,
        CharacterModeBitString = 4,
        BitString = 5,
        MixedDataTypes = 6,
    }
}
