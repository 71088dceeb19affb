/*
 * Generates a PHP filter-form class for one table model, placed under forms or admin/forms.
 * Generate first emits one numbered sort-key constant per field plus a default, then builds a
 * class deriving from the module's abstract filter form, with a sort-key map and fetch logic. It
 * finally renders the file through filter, which replaces {DIRNAME} and {NAME} with the
 * upper-cased module and model names before saving.
 */
using System;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.SourceTemplate;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator
{
	internal class ActionFilterFormGenerator : ModelParsingGenerator
	{
		private bool mIsAdmin;
	
		public ActionFilterFormGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname) {
			mIsAdmin = isAdmin;
		}

		public override string GetDirectory()
		{
			return (mIsAdmin ? "admin/" : "") + "forms";
		}

		/// <summary>
		/// The admin variant prefixes only the class name; the file name built in Generate carries
		/// no Admin_ prefix.
		/// </summary>
		private string getFileName() {
			return (mIsAdmin?"Admin_":"") + ucfirst(mModel.Name) + "FilterForm";
		}
		
		public override void Generate(String basePath, Logger logger)
		{
			// Used as the parameter list of both generated methods.
			ParamType[] none = new ParamType[1];
			none[0].type = "void";

			FileTemplate file = new FileTemplate(mDirname, ucfirst(mModel.Name) + "FilterForm.class.php");
			file.IsGuard = true;
			
			int i = 0;
			
			foreach (Field field in mModel.Fields) {
				// Keys are numbered from 1 in field order; for example, fields id and title give
				// SORT_KEY_ID = 1 and SORT_KEY_TITLE = 2. The doubled braces escape string.Format,
				// so the placeholders survive until rendering.
				file.AppendCode(string.Format("define('{{DIRNAME}}_{{NAME}}_SORT_KEY_{0}', {1});", field.Name.ToUpper(), ++i));
			}
			// The default sort key is the first field's constant, so the model needs at least one
			// field.
			file.AppendCode("define('{DIRNAME}_{NAME}_SORT_KEY_DEFAULT', {DIRNAME}_{NAME}_SORT_KEY_"+mModel.Fields[0].Name.ToUpper()+");");
				
			ClassTemplate klass = new ClassTemplate(getFileName(), ucfirst(mDirname) + "_AbstractFilterForm");
			klass.Namespace = mDirname;
			klass.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH", "/class/AbstractFilterForm.class.php");
			file.AddClass(klass);

			// properties
			HashmapPropertyTemplate keys = new HashmapPropertyTemplate("mSortKeys", "string[]");
			klass.AddProperty(keys);
			foreach (Field field in mModel.Fields) {
				keys.Add("{DIRNAME}_{NAME}_SORT_KEY_" + field.Name.ToUpper(), "'" + field.Name + "'");
			}
			
			// methods
			MethodTemplate getDefaultSortKey = new MethodTemplate(klass, AccessLevel.PROTECTED, false, "getDefaultSortKey", none, "void");
			getDefaultSortKey.AppendCode("return {DIRNAME}_{NAME}_SORT_KEY_DEFAULT;");
			
			MethodTemplate fetch = new MethodTemplate(klass, AccessLevel.PUBLIC, false, "fetch", none, "void");
			fetch.AppendCode("parent::fetch();");
			fetch.AppendBreak();
			fetch.AppendCode("$root =& XCube_Root::getSingleton();");

			foreach (Field field in mModel.Fields) {
				// Fields of type unknown or text get no request filter. Every other field adds a
				// navigation extra and an equality criterion when its request value is present.
				if (field.Type != "unknown" && field.Type != "text") {
					fetch.AppendBreak();
					fetch.AppendCode("if (($value = $root->mContext->mRequest->getRequest('" + field.Name + "')) !== null) {");
					fetch.AppendCode("    $this->mNavi->addExtra('" + field.Name + "', $value);");
					fetch.AppendCode("    $this->_mCriteria->add(new Criteria('" + field.Name + "', $value));");
					fetch.AppendCode("}");
				}
			}
			fetch.AppendBreak();
			fetch.AppendCode("$this->_mCriteria->addSort($this->getSort(), $this->getOrder());");
			
			
			file.Render(new TemplateRenderFilter(filter));
			file.SaveTo(basePath + "/" +GetDirectory(), logger);
		}

		private string filter(string line) {
			line = line.Replace("{DIRNAME}", mDirname.ToUpper());
			line = line.Replace("{NAME}", mModel.Name.ToUpper());
			return line;
		}

	}
}
