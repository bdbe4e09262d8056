using System.IO;
using System.Linq;
using Itenso.Rtf.Interpreter;

namespace Itenso.Rtf.Support
{

	// ------------------------------------------------------------------------
	public static class RtfInterpreterTool
	{

		// ----------------------------------------------------------------------
		public static void Interpret( Stream rtfStream, params IRtfInterpreterListener[] listeners )
		{
			Interpret( new RtfInterpreterSettings(), rtfStream, listeners );
		} // Interpret

		// ----------------------------------------------------------------------
		public static void Interpret( IRtfInterpreterSettings settings, Stream rtfStream, params IRtfInterpreterListener[] listeners )
		{
			// null listeners are skipped, so a caller can pass an optional one as it is
			new RtfInterpreter( settings, listeners.Where( listener => listener != null ).ToList() ).Interpret( rtfStream );
		} // Interpret

	} // class RtfInterpreterTool

} // namespace Itenso.Rtf.Support
