namespace Itenso.Sys
{

	// ------------------------------------------------------------------------
	public static class HashTool
	{

		// ----------------------------------------------------------------------
		public static int AddHashCode( int hash, object obj )
		{
			// A null object adds 0, so it still shifts the hash built so far.
			return unchecked( hash * 31 + ( obj == null ? 0 : obj.GetHashCode() ) );
		} // AddHashCode

	} // class HashTool

} // namespace Itenso.Sys
