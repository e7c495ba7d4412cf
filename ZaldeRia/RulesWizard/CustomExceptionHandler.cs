using System;
using System.Threading;
using System.Windows.Forms;
namespace ZaldeRia.RulesWizard
{
	// FILENAME      :	CustomExceptionHandler.cs
	// DESCRIPTION   :	Implements the CustomExceptionHandler, which serves
	//					as a exception handler application-wide scope.

	internal class CustomExceptionHandler
	{
		#region Methods
		// FUNCTION     :	CustomExceptionHandler.OnThreadException
		// DESCRIPTION  :	Exception handling for all exceptions
		// PARAMETERS   :	sender, ThreadExceptionEventArgs
		// RETURN       :	N/A

		public void OnThreadException(object sender, ThreadExceptionEventArgs t)
		{
		
			string errorMsg ="An error occurred please contact the software vendor with the following information:\n\n";
			// Only the exception message is shown, with no type or stack trace.
			errorMsg += t.Exception.Message;

			// The message is shown before exiting so the user sees why the application closes.
			MessageBox.Show(errorMsg, "Application Error",
				MessageBoxButtons.OK, 
				MessageBoxIcon.Stop);

			// Exits the program when an unhandled thread exception is thrown.
			Application.Exit();
		}
		#endregion
	}
}
