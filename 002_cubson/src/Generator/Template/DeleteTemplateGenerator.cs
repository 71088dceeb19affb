/*
 * Writes the Smarty delete-confirmation template for a model: an admin-only breadcrumb, a heading
 * and confirm message, then a post form to the Delete action. The form lists every field's label
 * and value, followed by the token, the hidden key and the delete and cancel buttons. Language
 * strings for headings and field labels are requested through addlang commands as the lines are
 * written.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Template
{
	public class DeleteTemplateGenerator : ParsingTemplateGenerator
	{
		public DeleteTemplateGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname, isAdmin)
		{
		}

		protected override string GetSuffix ()
		{
			return "delete";
		}

		protected override void GenerateTemplate(Logger logger)
		{
			// Order matters: the header opens the form and the list that the body closes.
			GenerateHeader(logger);
			GenerateBody(logger);
		}

		private void GenerateHeader(Logger logger)
		{
			if(IsAdmin) {
				mFile.AppendCode("<div class=\"adminnavi\">");
				mFile.AppendCode("  <a href=\"./index.php\"><{$smarty.const._MI_{DIRNAME}_LANG_{DIRNAME}}></a>");
				mFile.AppendCode("  &raquo;&raquo; <a href=\"./index.php?action={Name}List\"><{$smarty.const._MI_{DIRNAME}_LANG_{NAME}_LIST}></a>");
				mFile.AppendCode("  &raquo;&raquo; <{$smarty.const._MD_{DIRNAME}_LANG_{NAME}_DELETE}>");
				mFile.AppendCode("</div>");
				mFile.AppendBreak();
				Cubson.Run("addlang -i lang " + ucfirst(mModel.Name) + "_list");
			}

			mFile.AppendCode("<h3><{$smarty.const._MD_{DIRNAME}_LANG_{NAME}_DELETE}></h3>");
			mFile.AppendBreak();
			Cubson.Run("addlang lang " + ucfirst(mModel.Name) + "_delete");

			mFile.AppendCode("<div class=\"confirm\"><{$smarty.const._MD_{DIRNAME}_MESSAGE_CONFIRM_DELETE}></div>");
			mFile.AppendBreak();
			mFile.AppendCode("<form action=\"./index.php?action={Name}Delete\" method=\"post\">");
			mFile.AppendCode("  <dl>");
		}

		private void GenerateBody(Logger logger)
		{
			string defineKey = null;
			foreach( Field field in mModel.Fields ) {
				// Each field gets a label constant with the _MD_ prefix, and addlang is asked for
				// the field name.
				defineKey = "_MD_" + XoopsUtils.MessageBodyDefine(mDirname, "LANG_" + field.Name);
				Cubson.Run("addlang lang " + field.Name);
				mFile.AppendCode("    <dt><{$smarty.const." + defineKey + "}></dt>");
				// Fields ending in _unixtime, such as create_unixtime, or named posttime or
				// updatetime are shown as formatted timestamps from the raw value. All others use
				// getShow.
				if(field.Name.EndsWith("_unixtime") || field.Name == "posttime" || field.Name == "updatetime") {
					mFile.AppendCode("    <dd><{$object->get('" + field.Name + "')|xoops_formattimestamp:l}></dd>");
				} else {
					mFile.AppendCode("    <dd><{$object->getShow('" + field.Name + "')}></dd>");
				}
			}
			mFile.AppendCode("    <dd>");
			mFile.AppendCode("      <{xoops_token form=$actionForm}>");
			// The hidden key name is what the delete action's _getId reads.
			mFile.AppendCode("      <{xoops_input type=hidden name=" + mModel.PrimaryKeys[0] + " value=$actionForm->get('" + mModel.PrimaryKeys[0] + "')}>");
			// The delete button has no name; only cancel sends _form_control_cancel.
			mFile.AppendCode("      <input type=\"submit\" class=\"formButton\" value=\"<{$smarty.const._DELETE}>\"/>");
			mFile.AppendCode("      <input type=\"submit\" class=\"formButton\" value=\"<{$smarty.const._CANCEL}>\" name=\"_form_control_cancel\"/>");
			mFile.AppendCode("    </dd>");
			mFile.AppendCode("  </dl>");
			mFile.AppendCode("</form>");
		}
	}
}
