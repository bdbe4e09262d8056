using System.IO;

namespace Itenso.Rtf.Interpreter
{

	/// <summary>
	/// Writes one line per interpreted visual to the file named in the constructor. The file is
	/// written anew for each document.
	/// </summary>
	public sealed class RtfInterpreterListenerFileLogger : IRtfInterpreterListener
	{

		// ----------------------------------------------------------------------
		public RtfInterpreterListenerFileLogger( string fileName )
		{
			this.fileName = fileName;
		} // RtfInterpreterListenerFileLogger

		// ----------------------------------------------------------------------
		public void BeginDocument()
		{
			writer = new StreamWriter( fileName );
		} // BeginDocument

		// ----------------------------------------------------------------------
		public void OnVisual( IRtfVisual visual )
		{
			writer.WriteLine( visual );
		} // OnVisual

		// ----------------------------------------------------------------------
		public void EndDocument()
		{
			writer.Dispose();
		} // EndDocument

		// ----------------------------------------------------------------------
		// members
		private readonly string fileName;
		private StreamWriter writer;

	} // class RtfInterpreterListenerFileLogger

} // namespace Itenso.Rtf.Interpreter
