namespace Itenso.Rtf
{

	/// <summary>
	/// Receives what the interpreter reads: the begin of a document, each visual in order, and
	/// the end of the document.
	/// </summary>
	public interface IRtfInterpreterListener
	{

		// ----------------------------------------------------------------------
		void BeginDocument();

		// ----------------------------------------------------------------------
		void OnVisual( IRtfVisual visual );

		// ----------------------------------------------------------------------
		void EndDocument();

	} // interface IRtfInterpreterListener

} // namespace Itenso.Rtf
