/*
 * Access levels for calibration objects; Unknown is the zero, default value.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum CalibrationAccess
	{
		Unknown,
		ReadOnly,
		Full,
		None,
		NotInMcd,
		Offline
	}
}
