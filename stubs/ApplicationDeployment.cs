// Stand-in for System.Deployment.Application.ApplicationDeployment (network deployment), which
// Mono does not have. Only the members that MyCUI reads; the program always runs from disk, so it
// is never network deployed.
using System;

namespace System.Deployment.Application
{
	public class ApplicationDeployment
	{
		public static bool IsNetworkDeployed
		{
			get { return false; }
		}

		public static ApplicationDeployment CurrentDeployment
		{
			get { throw new InvalidOperationException("The application is not network deployed."); }
		}

		public Version CurrentVersion
		{
			get { return null; }
		}
	}
}
