/*
 * Removes one message from a module's language catalog. The first argument is the message type,
 * the second its name, and the switches pick the catalog. EnableRunCommand refuses conflicting
 * switches. RunCommand loads the chosen catalog, removes the entry and saves the catalog back,
 * reporting through the same logger.
 */
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Legacy;

namespace cubson.Command
{
	/// <summary>
	/// RmLangCommand の概要の説明です。
	/// </summary>
	internal class RmLangCommand : CubsonStandardCommand
	{
		public RmLangCommand()
		{
			// Registers the a, i and b switches and requires exactly two arguments, the type and
			// the name.
			SetSwitchNames( "a,i,b" );
			SetMinParamNumber( 2 );
			SetMaxParamNumber( 2 );
		}

		protected override bool EnableRunCommand()
		{
			// At most one of -a, -i and -b may be given. -a with either of the others fails, and
			// -i with -b fails, so for example "-a -b" returns false and "-i" alone returns true.
			if ( IsSwitch("a") )
			{
				if ( IsSwitch("i") || IsSwitch("b")) { return false;}
			}

			if ( IsSwitch("i") && IsSwitch("b")) { return false; }

			return true;
		}


		protected override void RunCommand()
		{
			string type = Parameters[0];
			string name = Parameters[1];

			// With no switch the main language catalog is used; -a selects the admin catalog.
			LegacyMessageCollection.CatalogType catalogType = LegacyMessageCollection.CatalogType.Main;

			// -b selects the block catalog and -i the module info catalog. The trailing else
			// repeats the default set above.
			if ( IsSwitch("a") ) 
			{ catalogType = LegacyMessageCollection.CatalogType.Admin; }
			else if ( IsSwitch("b") ) 
			{ catalogType = LegacyMessageCollection.CatalogType.Block; }
			else if ( IsSwitch("i") ) 
			{ catalogType = LegacyMessageCollection.CatalogType.Modinfo; }
			else
			{ catalogType = LegacyMessageCollection.CatalogType.Main; }

			LegacyMessageCollection messageCollection =  LegacyMessageCollection.GetCollection( GetCUI().XoopsTrustPath , GetCUI().Dirname , catalogType , mLogger ); 

			// The removal only changes the collection in memory; Save is what writes it back, so
			// both calls are needed for the change to persist.
			messageCollection.RemoveMessage( type , name );
			messageCollection.Save( mLogger );
		}

		protected override string[] GetHelp()
		{
			string[] help = {CubStrings.RmLangDescription,
								  "",
								  "cubson rmlang [-a] [-i] [-b] [type] [name]",
								  "\t-a\t"+ CubStrings.AddlangOptionA,
								  "\t-i\t"+ CubStrings.AddlangOptionI,
								  "\t-b\t"+ CubStrings.AddlangOptionB,
								  "",
								  "\ttype\t"+ CubStrings.AddlangArgType,
								  "\tname\t"+ CubStrings.AddlangArgName,
								  "",
								  CubStrings.Sample+":",
								  " cubson rmlang lang user_name"
			};

			return help;
		}
	}
}
