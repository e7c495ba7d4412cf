using System;

namespace RulWizHost
{
	/// <summary>
	/// Does a host program's part: creates the wizard's COM class and has it edit the rule kept
	/// in the file named by the first argument.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: RulWizHost.exe <rule file>");
				return 2;
			}

			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			bool bsaved = wizard.ShowWizardFile(args[0]);
			Console.WriteLine(bsaved ? "The rule was saved to {0}." : "The rule was not saved; {0} is unchanged.", args[0]);
			return 0;
		}
	}
}
