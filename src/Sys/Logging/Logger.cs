using System;
using System.Diagnostics;

namespace Itenso.Sys.Logging
{

	/// <summary>
	/// Writes through System.Diagnostics.Trace, each message prefixed with the name of the type
	/// that asked for the logger.
	/// </summary>
	public sealed class Logger : ILogger
	{

		// ----------------------------------------------------------------------
		private Logger( string name )
		{
			this.name = name;
		} // Logger

		// ----------------------------------------------------------------------
		public static ILogger GetLogger( Type type )
		{
			return new Logger( type.FullName );
		} // GetLogger

		// ----------------------------------------------------------------------
		public void Warn( object message )
		{
			Trace.TraceWarning( name + ": " + message );
		} // Warn

		// ----------------------------------------------------------------------
		public void Error( object message )
		{
			Trace.TraceError( name + ": " + message );
		} // Error

		// ----------------------------------------------------------------------
		// members
		private readonly string name;

	} // class Logger

} // namespace Itenso.Sys.Logging
