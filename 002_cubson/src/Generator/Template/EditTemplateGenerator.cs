/*
 * Writes the Smarty form template that serves both adding and editing a model. Admin pages get a
 * breadcrumb whose last item depends on whether the form holds a key value. Then come an error
 * list, one labelled input per editable field, and finally the token, the hidden primary key and
 * the submit and cancel buttons, all in a post form to the Edit action. Language strings are
 * requested through addlang commands as labels are written.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Template
{
	public class EditTemplateGenerator : ParsingTemplateGenerator
	{
		public EditTemplateGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname, isAdmin)
		{
		}

		protected override string GetSuffix ()
		{
			return "edit";
		}

		protected override void GenerateTemplate(Logger logger)
		{
			if(IsAdmin) {
				mFile.AppendCode("<div class=\"adminnavi\">");
				mFile.AppendCode("  <a href=\"./index.php\"><{$smarty.const._MI_{DIRNAME}_LANG_{DIRNAME}}></a>");
				mFile.AppendCode("  &raquo;&raquo; <a href=\"./index.php?action={Name}List\"><{$smarty.const._MI_{DIRNAME}_LANG_{NAME}_LIST}></a>");
				// Here and in the hidden input the key name keeps its case, as the actions read it.
				mFile.AppendCode("  <{if $actionForm->get('" + mModel.PrimaryKeys[0] + "')}>");
				mFile.AppendCode("    &raquo;&raquo; <{$smarty.const._MD_{DIRNAME}_LANG_{NAME}_EDIT}>");
				mFile.AppendCode("  <{else}>");
				mFile.AppendCode("    &raquo;&raquo; <{$smarty.const._MD_{DIRNAME}_LANG_ADD_A_NEW_{NAME}}>");
				mFile.AppendCode("  <{/if}>");
				mFile.AppendCode("</div>");
				mFile.AppendCode("");
				Cubson.Run("addlang -i lang " + ucfirst(mModel.Name) + "_list");
			}
			// Errors from the action form are escaped before display.
			mFile.AppendCode("<{if $actionForm->hasError()}>");
			mFile.AppendCode("  <ul class=\"error\">");
			mFile.AppendCode("    <{foreach item=message from=$actionForm->getErrorMessages()}>");
			mFile.AppendCode("      <li><{$message|xoops_escape}></li>");
			mFile.AppendCode("    <{/foreach}>");
			mFile.AppendCode("  </ul>");
			mFile.AppendCode("<{/if}>");
			mFile.AppendCode("<form action=\"index.php?action={Name}Edit\" method=\"post\">");
			mFile.AppendCode("  <dl>");
			Cubson.Run("addlang lang " + ucfirst(mModel.Name) + "_edit");
			Cubson.Run("addlang lang Add_a_new_" + ucfirst(mModel.Name));
			foreach(Field field in mModel.Fields) {

				// Primary key fields and the four fixed timestamp names get no input; the key is
				// carried only by the hidden field at the end. Unlike in the delete template,
				// other _unixtime fields such as publish_unixtime still get an input.
				bool bPrimary = false;
				foreach(string keyName in mModel.PrimaryKeys) {
					if(field.Name == keyName) {
						bPrimary = true;
					}
				}
				if(bPrimary || field.Name == "create_unixtime" || field.Name == "update_unixtime" || field.Name == "posttime" || field.Name == "updatetime") {
					continue;
				}

				// A "text" field reaches the final branch and is emitted as xoops_textarea; string
				// and bool fields keep xoops_input.
				string formType = "xoops_input";
				if(field.Type == "text") {
					formType = "xoops_textarea";
				}
				Cubson.Run("addlang lang " + field.Name);
				// The label constant is built inline from the upper-cased field name.
				mFile.AppendCode("    <dt><{$smarty.const._MD_{DIRNAME}_LANG_" + field.Name.ToUpper() + "}></dt>");
				mFile.AppendCode("    <dd>");
				if(field.Type == "string") {
					bool bSelect = false;
					// A field with a many-to-one property becomes a select. It is filled by an
					// html_options marker that names the related entity and a template variable
					// made of the entity name plus Arr.
					if(mModel.GetPropertyByKey(field.Name) != null) {
						Property property = mModel.GetPropertyByKey(field.Name);
						if(property.Type == PropertyType.MANY_TO_ONE) {
							bSelect = true;
							mFile.AppendCode("      <select name=\"" + field.Name + "\">");
							mFile.AppendCode("        #cubson::html_options('" + property.EntityName + "', $" + property.EntityName + "Arr, $actionForm->get('" + field.Name + "'))");
							mFile.AppendCode("      </select>");
						}
					}
					if(!bSelect) {
						// Plain string inputs get size 15 and a maxlength taken from the field
						// length.
						mFile.AppendCode("      <{" + formType + " type=text name=" + field.Name + " value=$actionForm->get('" + field.Name + "') size=15 maxlength=" + field.Length + "}>");
					}
				} else if(field.Type == "bool") {
					// The checked state comes from the form value; a checked box submits 1.
					mFile.AppendCode("      <{" + formType + " type=checkbox name=" + field.Name + " value=1 default=$actionForm->get('" + field.Name + "')}>");
				} else {
					bool bSelect = false;
					if(mModel.GetPropertyByKey(field.Name) != null) {
						Property property = mModel.GetPropertyByKey(field.Name);
						if(property.Type == PropertyType.MANY_TO_ONE) {
							bSelect = true;
							mFile.AppendCode("      <select name=\"" + field.Name + "\">");
							mFile.AppendCode("        #cubson::html_options('" + property.EntityName + "', $" + property.EntityName + "Arr, $actionForm->get('" + field.Name + "'))");
							mFile.AppendCode("      </select>");
						}
					}
					if(!bSelect) {
						// Other types get no size or maxlength.
						mFile.AppendCode("      <{" + formType + " type=text name=" + field.Name + " value=$actionForm->get('" + field.Name + "')}>");
					}
				}
				mFile.AppendCode("    </dd>");
			}
			mFile.AppendCode("    <dd>");
			mFile.AppendCode("      <{xoops_token form=$actionForm}>");
			mFile.AppendCode("      <{xoops_input type=hidden name=" + mModel.PrimaryKeys[0] + " value=$actionForm->get('" + mModel.PrimaryKeys[0] + "')}>");
			mFile.AppendCode("      <input type=\"submit\" value=\"<{$smarty.const._SUBMIT}>\" />");
			mFile.AppendCode("      <input type=\"submit\" value=\"<{$smarty.const._CANCEL}>\" name=\"_form_control_cancel\" />");
			mFile.AppendCode("    </dd>");
			mFile.AppendCode("  </dl>");
			mFile.AppendCode("</form>");
		}
	}
}
