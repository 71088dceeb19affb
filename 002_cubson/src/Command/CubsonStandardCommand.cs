/*
 * Base for commands that need a fully configured CUI. IsPrecondition checks the XOOPS root path,
 * the trust path and the module dirname in that order, logs the first one that is missing and
 * returns false.
 */
using ZendeNo.ExtoolsD.CUIFramework;

namespace cubson.Command
{
	public abstract class CubsonStandardCommand : CUICommand
	{
		public override bool IsPrecondition()
		{
			MyCUI cui = (MyCUI)mCui;

			if(!cui.HasXoopsRootPath()){
				mLogger.AddError(CubStrings.Error_YouHaveToSetXOOPS_ROOT_PATH);
				return false;
			}
			
			if(!cui.HasXoopsTrustPath()){
				mLogger.AddError(CubStrings.Error_YouHaveToSetXOOPS_TRUST_PATH);
				return false;
			}
			
			if(!cui.HasDirname()){
				mLogger.AddError(CubStrings.Error_YouHaveToSetMODULE_NAME);
				return false;
			}
			
			return true;
		}
		
		protected MyCUI GetCUI(){
			return (MyCUI)mCui;
		}
	}
}
