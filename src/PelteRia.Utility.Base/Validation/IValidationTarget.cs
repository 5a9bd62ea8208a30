/*
 * Write-only target that receives warning, error and info messages.
 */
namespace PelteRia.Utility.Base.Validation
{
	public interface IValidationTarget
	{
		string Warning { set; }

		string Error { set; }

		string Info { set; }
	}
}
