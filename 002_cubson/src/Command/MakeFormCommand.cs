/*
 * Loads a form description XML and hands it to ActionFormGenerator, which writes the form code
 * under the module's trust-path directory. RunCommand builds the XML path from the single
 * parameter and stops with logged errors if loading fails. It passes the -a, -u and -l switches
 * straight to the generator.
 */
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.CUIFramework;
using cubson.Generator.ActionForm;
using System.Xml;

namespace cubson.Command
{
	class MakeFormCommand : CubsonStandardCommand
	{
		public MakeFormCommand() : base()
		{
			Name = "MakeForm";
			Version = "0.8.0";

			// Exactly one parameter, set below, is the form's base name.
			SetSwitchNames("a,u,l");
			SetMinParamNumber(1);
			SetMaxParamNumber(1);
		}

		protected override bool EnableRunCommand()
		{
			return true;
		}

		protected override void RunCommand()
		{
			string filename = "";
			// With -a the file comes from "admin/.xml", otherwise from ".xml". For example,
			// parameter "item_edit" without -a reads ".../modules/<dirname>/.xml/item_edit.xml".
			if (IsSwitch("a"))
			{
				filename = GetCUI().XoopsTrustPath + "/modules/" + GetCUI().Dirname + "/admin/.xml/" + Parameters[0] + ".xml";
			}
			else
			{
				filename = GetCUI().XoopsTrustPath + "/modules/" + GetCUI().Dirname + "/.xml/" + Parameters[0] + ".xml";
			}

			XmlDocument doc = new XmlDocument();

			try
			{
				doc.Load(filename);
			}
			catch (XmlException e)
			{
				mLogger.AddError(CubStrings.Error_XMLFileFormat);
				mLogger.AddError(string.Format(CubStrings.Error_XMLFileErrorPosition, e.LineNumber.ToString(), e.LinePosition.ToString()));
				return;
			}
			catch (System.Exception e)
			{
				mLogger.AddError(e.Message);
				mLogger.AddError(string.Format(CubStrings.Error_CouldNotLoadFile, filename));
				return;
			}

			// The switches go into the constructor in the order a, u, l.
			ActionFormGenerator gen = new ActionFormGenerator(GetCUI().Dirname, doc, IsSwitch("a"), IsSwitch("u"), IsSwitch("l"));
			gen.Generate(GetCUI().XoopsTrustPath + "/modules/" + GetCUI().Dirname, mLogger);
		}

		protected override string[] GetHelp()
		{
			string[] res ={
							  CubStrings.MakeForm_Headline,
				              " ",
				              "makeform [-a] [-l] [-u] [file]",
							  "",
							  "\t-a\t"+CubStrings.MakeAction_OptionA,
							  "\t-l\t"+CubStrings.MakeForm_OptionL,
							  "\t-u\t"+CubStrings.MakeForm_OptionU,
							  "",
							  CubStrings.Hint + ":",
							  CubStrings.MakeForm_Hint,
			              };

			return res;
		}
	}
}
