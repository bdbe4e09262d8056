namespace Itenso.Sys.Logging
{

	// ------------------------------------------------------------------------
	public interface ILogger
	{

		// ----------------------------------------------------------------------
		void Warn( object message );

		// ----------------------------------------------------------------------
		void Error( object message );

	} // interface ILogger

} // namespace Itenso.Sys.Logging
