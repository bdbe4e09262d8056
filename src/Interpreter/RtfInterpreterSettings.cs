/*
 * Plain mutable implementation of the interpreter settings; both flags are false until a caller
 * sets them.
 */
namespace Itenso.Rtf.Interpreter
{
    public sealed class RtfInterpreterSettings : IRtfInterpreterSettings
    {

        // ----------------------------------------------------------------------
        public bool IgnoreDuplicatedFonts { get; set; }

        // ----------------------------------------------------------------------
        public bool IgnoreUnknownFonts { get; set; }

    } // class RtfInterpreterSettings
} // namespace Itenso.Rtf.Interpreter
