/*
 * Writes a PHP filter-form class for one data model, placed under forms or admin/forms. Generate
 * assembles sort-key constants, a constructor mapping those keys to field names, and a fetch
 * method that turns request values into criteria. It then renders the file through filter, which
 * swaps {NAME} for the upper-cased model name.
 */
using System;
using cubson.Config;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Project
{
	internal class AbstractActionFilterFormGenerator : ModelParsingGenerator
	{
		private bool mIsAdmin;
		
		private AbstractActionFilterFormGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname)
		{
			this.mIsAdmin = isAdmin;
		}
		
		public override string GetDirectory()
		{
			if (!mIsAdmin) {
				return "forms";
			}
			return "admin/forms";
		}
		
		public override void Generate(string basePath, Logger logger)
		{
			FileTemplate file = new FileTemplate(mDirname, ucfirst(mModel.Name) + "FilterForm.class.php");
			
			file.AddRequireFile(mDirname.ToUpper() + "_TRUST_PATH", "/class/AbstractFilterForm.class.php");
			
			int i = 0;
			foreach (Field field in mModel.Fields) {
				// Keys are numbered from 1 in field order: fields id and title give
				// {NAME}_SORT_KEY_ID as 1 and {NAME}_SORT_KEY_TITLE as 2.
				file.AppendCode("@define('{NAME}_SORT_KEY_" + field.Name.ToUpper() + "', " + (++i) + ");");
			}
			file.AppendBreak();
			// The first field becomes the default sort key, so the model needs at least one field.
			file.AppendCode("@define('{NAME}_SORT_KEY_DEFAULT', {NAME}_SORT_KEY_" + mModel.Fields[0].Name.ToUpper() + ");");
			
			// For a model foo in admin mode the class is Admin_FooFilterForm, extending the
			// dirname's AbstractFilterForm.
			ClassTemplate cls = new ClassTemplate((mIsAdmin ? "Admin_" : "") + ucfirst(mModel.Name) + "FilterForm", ucfirst(mDirname) + "_AbstractFilterForm");
			cls.Namespace = mDirname;
			file.AddClass(cls);
			
			cls.AddProperty("mSortKeys", "0");
			
			MethodTemplate constructor = new MethodTemplate(cls, false ,"__construct", "");
			constructor.AppendCode("parent::__construct();");
			constructor.AppendBreak();
			
			constructor.AppendCode("$this->mSortKeys = array(");
			
			for (int j = 0;j < mModel.Fields.Count;j++) {
				// The last entry omits its trailing comma so the generated PHP array does not end
				// with a dangling comma.
				bool isLast = (j + 1 == mModel.Fields.Count);
				constructor.AppendCode("\t{NAME}_SORT_KEY_" + mModel.Fields[j].Name.ToUpper() + " => '" + mModel.Fields[j].Name + "'" + (isLast ? "" : ","));
			}
			constructor.AppendCode(");");
			
			MethodTemplate getDefaultSortKey = new MethodTemplate(cls, AccessLevel.PROTECTED, false, "getDefaultSortKey", "");
			getDefaultSortKey.AppendCode("return {NAME}_SORT_KEY_DEFAULT;");
			
			MethodTemplate fetch = new MethodTemplate(cls, AccessLevel.PUBLIC, false, "fetch", "");
			fetch.AppendCode("parent::fetch();");
			
			foreach (Field field in mModel.Fields) {
				// Only fields whose Type is neither "unknown" nor "text" get a request filter. The
				// string comparison is exact.
				if (field.Type != "unknown" && field.Type != "text") {
					BlockTemplate block = new BlockTemplate();
					block.AddCode("if (xoops_getrequest('" + field.Name + "') != null) {");
					block.AddCode("\t$this->mNavi->addExtra('" + field.Name + "', xoops_getrequest('" + field.Name + "'));");
					// Each request value that is present is added both to mNavi's extras and as a
					// Criteria on the field.
					block.AddCode("\t$this->_mCriteria->add(new Criteria('" + field.Name + "', xoops_getrequest('" + field.Name + "')));");
					block.AddCode("}");
					fetch.AddBlock(block);
					fetch.AppendBreak();
				}
			}
			// Sorting is added after all filters, using the parent's getSort and getOrder.
			fetch.AppendCode("$this->_mCriteria->addSort($this->getSort(), $this->getOrder());");
			
			file.Render(new TemplateRenderFilter(filter));
			file.SaveTo(basePath + "/" + GetDirectory(), logger);
		}
		
		private string filter(string line)
		{
			line = line.Replace("{NAME}", mModel.Name.ToUpper());
			return line;
		}
	}
}
