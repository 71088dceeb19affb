/*
 * Maps a command name typed by the user to a new command object. The name is lower-cased first, so
 * matching ignores case, and most commands answer to both a hyphenated and a run-together
 * spelling. An unrecognized name yields null.
 */
using cubson.Command;
using ZendeNo.ExtoolsD.CUIFramework;
using cubson.Command.Parsing;

namespace cubson
{
    class MyFactory : ICommandFactory
    {
        /// <summary>
        /// A new instance is created on every call, so no command object is shared between runs. A
        /// null name throws NullReferenceException from ToLower.
        /// </summary>
        public ICommand CreateInstance(string name)
        {
            string key = name.ToLower();

            // For example, "Make-Form" and "MAKEFORM" lower to keys that both return
            // MakeFormCommand.
            switch (key)
            {
                case "make-project":
                case "makeproject":
                    return new MakeProjectCommand();

                case "add-lang":
                case "addlang":
                    return new AddLangCommand();

                case "module-name":
                case "modulename":
                    return new ModuleNameCommand();

                case "make-filter":
                case "makefilter":
                    return new MakeFilterCommand();

                case "rm-lang":
                case "rmlang":
                    return new RmLangCommand();

                case "rename-lang":
                case "renamelang":
                    return new RenameLangCommand();

                case "make-object":
                case "makeobject":
                    return new MakeObjectCommand();

                case "make-object-xml":
                case "makeobjectxml":
                    return new MakeObjectXMLCommand();

                case "make-form-xml":
                case "makeformxml":
                    return new MakeFormXMLCommand();

                case "make-action":
                case "makeaction":
                    return new MakeActionCommand();

                case "make-template":
                case "maketemplate":
                    return new MakeTemplateCommand();

				case "check-setup":
				case "checksetup":
					return new CheckSetupCommand();

				case "make-form":
				case "makeform":
					return new MakeFormCommand();

				// wizard has a single spelling.
				case "wizard":
					return new WizardCommand();

				// Both accepted spellings here keep at least one hyphen, so "optimizetemplatelist"
				// falls through to default.
				case "optimize-template-list":
				case "optimize-templatelist":
					return new OptimizeTemplateList();

				case "export-lang":
				case "exportlang":
					return new ExportlangCommand();

				case "import-lang":
				case "importlang":
					return new ImportlangCommand();

				case "parse-lang":
				case "parselang":
					return new ParseLangCommand();

				case "extract-object":
				case "extractobject":
					return new ExtractObjectCommand();

				case "check-catalog":
				case "checkcatalog":
					return new CheckCatalogCommand();

				case "check-active-catalog":
				case "checkactivecatalog":
					return new CheckActiveCatalogCommand();

				// Both code-snippet spellings create a MacroSnippetCommand.
				case "code-snippet":
				case "codesnippet":
					return new MacroSnippetCommand();

				case "update-profile":
				case "updateprofile":
					return new UpdateProfileCommand();

                default:
                    return null;
            }
        }
    }
}
