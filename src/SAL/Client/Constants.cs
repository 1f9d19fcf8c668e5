namespace Galtarix.SAL.Client.Constants
{
	/// <summary>
	/// Error locations that are logged with an error.
	/// </summary>
	public static class Strings
	{
		public const string GET_ACTIVATION_CODE = ".GetActivationCode";
		public const string MANUAL_ACTIVATION = "ActivateForm.ManualActivation";
	}

	/// <summary>
	/// The utility's error numbers; each has its message in LicenseUtilityResource.
	/// </summary>
	public enum SALicErrorCodes
	{
		UL4CONNTOLICSVR_MAIN_ERROR = 5001,
		UL4CONNTOLICSVR_API_ERROR = 5002,
		UL4WINFORMS_EVENT_HANDLER_ERROR = 5003,
		SA_LIC_ERROR_CLIENT = 5004,
		SA_LIC_ERROR_FUNCTION_GUI = 5005,
		SA_LIC_ERROR_SERVER_NO_MACHINE_ID = 5006
	}
}
