/*
 * Declares four classes with no members, so here they carry no data or behaviour.
 */
using Borland.Delphi;

namespace QuaviTec
{
	[TUnitNameAttribute("QuaviTec")]
    public class TReceiverStatus
	{
	}

	[TUnitName("QuaviTec")]
	public class TSatellite
	{
	}

	[TUnitName("QuaviTec")]
	public class TNavigationInfo
	{
	}

	[TUnitName("QuaviTec")]
	public class TGPSPosition
	{
	}
}
