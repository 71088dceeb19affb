/*
 * Produces the body of the "view" Smarty template for one data model. Admin pages get a breadcrumb
 * and a heading, and every page gets a definition list with a label and a value for each field.
 * Generation also runs addlang for the captions and labels it uses. Placeholders such as
 * {DIRNAME}, {NAME} and {Name} are left in the appended text.
 */
using ZendeNo.ExtoolsD.Object;
using System.Collections.Generic;
using ZendeNo.ExtoolsD;

namespace cubson.Generator.Template
{
    class ViewTemplateGenerator : ParsingTemplateGenerator
    {
        public ViewTemplateGenerator(DatabaseDataModel model, string dirname, bool isAdmin)
            : base(model, dirname, isAdmin)
        {
        }

        protected override string GetSuffix()
        {
            return "view";
        }

        protected override void GenerateTemplate(Logger logger)
        {
			if (IsAdmin)
			{
				mFile.AppendCode("<div class=\"adminnavi\">");
				mFile.AppendCode("  <a href=\"./index.php\"><{$smarty.const._MI_{DIRNAME}_LANG_{DIRNAME}}></a>");
				mFile.AppendCode("  &raquo;&raquo; <a href=\"./index.php?action={Name}List\"><{$smarty.const._MI_{DIRNAME}_LANG_{NAME}_LIST}></a>");
				mFile.AppendCode("  &raquo;&raquo; <{$smarty.const._MD_{DIRNAME}_LANG_{NAME}_VIEW}>");
				mFile.AppendCode("</div>");
				mFile.AppendCode("");
				mFile.AppendCode("<h3><{$smarty.const._MD_{DIRNAME}_LANG_{NAME}_VIEW}></h3>");
				mFile.AppendCode("");

				// Registers the list and view captions through the addlang command, the first one
				// with -i.
				Cubson.Run("addlang -i lang " + ucfirst(mModel.Name) + "_list");
				Cubson.Run("addlang lang " + ucfirst(mModel.Name) + "_view");
			}

            mFile.AppendCode("<dl>");
            foreach (Field field in mModel.Fields)
            {
				// One addlang run per field, issued before the dt line that refers to that
				// constant.
				Cubson.Run("addlang lang " + field.Name);
                mFile.AppendCode("  <dt><{$smarty.const._MD_{DIRNAME}_LANG_" + field.Name.ToUpper() + "}></dt>");

				// Timestamp fields are those ending in "_unixtime" or named exactly "posttime" or
				// "updatetime". For example, "created_unixtime" is formatted with
				// xoops_formattimestamp:l from the raw get(), while "title" uses getShow().
				if (field.Name.EndsWith("_unixtime") || field.Name == "posttime" || field.Name == "updatetime" )
                {
                    mFile.AppendCode("  <dd><{$object->get('" + field.Name + "')|xoops_formattimestamp:l}></dd>");
                }
                else
                {
                    mFile.AppendCode("  <dd><{$object->getShow('" + field.Name + "')}></dd>");
                }
            }
            mFile.AppendCode("</dl>");
        }
    }
}
