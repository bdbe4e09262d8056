/*
 * The kinds of item the interpreter hands to listeners; a listener learns the concrete type by
 * passing a visitor to Visit, which calls the method for that kind.
 */
namespace Itenso.Rtf
{

	// ------------------------------------------------------------------------
	public enum RtfVisualKind
	{
		Text,
		Break,
		Special,
		ImagePlaceholder
	} // enum RtfVisualKind

	// ------------------------------------------------------------------------
	public interface IRtfVisual
	{

		// ----------------------------------------------------------------------
		RtfVisualKind Kind { get; }

		// ----------------------------------------------------------------------
		void Visit( IRtfVisualVisitor visitor );

	} // interface IRtfVisual

} // namespace Itenso.Rtf
