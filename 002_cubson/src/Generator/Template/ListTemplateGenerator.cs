/*
 * Writes the Smarty list template for one model: a header with navigation, an add link and a
 * sortable column header for each field, then a body looping over $objects with one cell per field
 * and control links on each row. While emitting text it also calls the addlang command through
 * Cubson.Run, so each language constant the template references is added to a catalog.
 * Placeholders such as {DIRNAME}, {NAME} and {Name} are written verbatim into the text and are not
 * resolved here.
 */
using System;
using System.Collections.Generic;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;
using ZendeNo.ExtoolsD.SourceTemplate;

namespace cubson.Generator.Template
{
	internal class ListTemplateGenerator : ParsingTemplateGenerator
	{
		public ListTemplateGenerator(DatabaseDataModel model, string dirname, bool isAdmin) : base(model, dirname, isAdmin) {
			
		}
	
		protected override string GetSuffix() {
			return "list";
		}
		
		/// <summary>
		/// The header must be written before the body, since both append to the same mFile in
		/// document order.
		/// </summary>
		protected override void GenerateTemplate(Logger logger) {
			GenerateHeader(logger);
			GenerateBody(logger);
		}
		
		private void GenerateHeader(Logger logger) {
			// Only the admin template gets the breadcrumb and heading. Its list title goes to the
			// modinfo catalog via -i; for example, model user adds key lang with value User_list.
			if(IsAdmin) {
				mFile.AppendCode("<div class=\"adminnavi\">");
				mFile.AppendCode("  <a href=\"./index.php\"><{$smarty.const._MI_{DIRNAME}_LANG_{DIRNAME}}></a>");
				mFile.AppendCode("  &raquo;&raquo; <a href=\"./index.php?action={Name}List\"><{$smarty.const._MI_{DIRNAME}_LANG_{NAME}_LIST}></a>");
				mFile.AppendCode("</div>");

				mFile.AppendCode("");
				mFile.AppendCode("<h3><{$smarty.const._MI_{DIRNAME}_LANG_{NAME}_LIST}></h3>");
				mFile.AppendCode("");
				
				Cubson.Run("addlang -i lang " + ucfirst(mModel.Name) + "_list");
			}
			
			mFile.AppendCode("<ul class=\"toptab\">");
			mFile.AppendCode("  <li><a href=\"index.php?action={Name}Edit\"><{$smarty.const._MD_{DIRNAME}_LANG_ADD_A_NEW_{NAME}}></a></li>");
			mFile.AppendCode("</ul>");
			mFile.AppendBreak();
			
			// No switch is passed, so this entry and the other public-side entries go to the main
			// catalog.
			Cubson.Run("addlang lang Add_a_new_" + mModel.Name);
			
			mFile.AppendCode("<{if count($objects) > 0}>");
			mFile.AppendCode("  <div class=\"pagenavi\"><{xoops_pagenavi pagenavi=$pageNavi}></div>");
			mFile.AppendCode("  <table class=\"outer\" summary=\"\">");
			mFile.AppendCode("    <thead>");
			mFile.AppendCode("      <tr>");
			
			foreach (Field field in mModel.Fields) {
				// Builds each field's header label and sort-key constant. The sort-key name
				// matches the constants emitted by the filter-form generator: module foo, model
				// user and field name give FOO_USER_SORT_KEY_NAME.
				string define = "_MD_" + XoopsUtils.MessageBodyDefine(mDirname, "LANG_" + field.Name);
				string sortkey = mDirname.ToUpper() + "_" + mModel.Name.ToUpper() + "_SORT_KEY_" + field.Name.ToUpper();
				
				Cubson.Run("addlang lang " + field.Name);
				
				mFile.AppendCode("        <th>");
				mFile.AppendCode("          <{$smarty.const." + define + "}><br />");
				// Ascending links pass the key value, and descending links pass the same value
				// with a leading minus. Admin pages take their icons from the theme, public pages
				// from images/.
				mFile.AppendCode("          <a href=\"<{$pageNavi->renderUrlForSort()}>&amp;<{$pageNavi->getPrefix()}>sort=<{$smarty.const." + sortkey + "}>\"><img src=\"" + (IsAdmin?"<{\"icons/up.gif\"|theme}>":"images/up.gif") + "\" alt=\"<{$smarty.const._ASCENDING}>\" title=\"<{$smarty.const._ASCENDING}>\" /></a>");
				mFile.AppendCode("          <a href=\"<{$pageNavi->renderUrlForSort()}>&amp;<{$pageNavi->getPrefix()}>sort=-<{$smarty.const." + sortkey + "}>\"><img src=\"" + (IsAdmin?"<{\"icons/down.gif\"|theme}>":"images/down.gif") + "\" alt=\"<{$smarty.const._DESCENDING}>\" title=\"<{$smarty.const._DESCENDING}>\" /></a>");
				mFile.AppendCode("        </th>");
			}
			
			mFile.AppendCode("        <th><{$smarty.const._MD_" + XoopsUtils.MessageBodyDefine(mDirname, "LANG_CONTROL") + "}></th>");
			
			Cubson.Run("addlang lang control");
			
			mFile.AppendCode("      </tr>");
			mFile.AppendCode("    </thead>");
		}
				
		private void GenerateBody(Logger logger) {
			mFile.AppendCode("    <tbody>");
			mFile.AppendCode("      <{foreach item=obj from=$objects}>");
			mFile.AppendCode("        <tr class=\"<{cycle values='odd,even'}>\">");
			
			foreach (Field field in mModel.Fields) {
				// Fields ending in _unixtime, plus posttime and updatetime, are shown as formatted
				// timestamps of the raw value; all other fields use getShow.
				if(field.Name.EndsWith("_unixtime") || field.Name == "posttime"  || field.Name == "updatetime" ) {
					mFile.AppendCode("          <td><{$obj->get('"+field.Name+"')|xoops_formattimestamp:l}></td>");
				} else {
					mFile.AppendCode("          <td><{$obj->getShow('" + field.Name + "')}></td>");
				}
			}
			
			mFile.AppendCode("          <td>");
			
			// Each many-to-one property adds a link to the related entity's list, filtered by the
			// shared key, and registers that list's language entry.
			foreach (Property property in mModel.Properties) {
				if (property.Type == PropertyType.MANY_TO_ONE) {
					mFile.AppendCode("            <a href=\"./index.php?action=" + ucfirst(property.EntityName) + "List&amp;" + property.Key + "=<{$obj->get('"+property.Key+"')|escape}>\"><{$smarty.const._MD_{DIRNAME}_LANG_"+property.EntityName.ToUpper()+"_LIST}></a>");
					Cubson.Run("addlang lang " + XoopsUtils.Ucfirst(property.EntityName) + "_list");
				}
			}
			
			// Row actions use only the first primary key. Admin rows show theme icons, while
			// public rows show plain text labels.
			if(IsAdmin) {
				mFile.AppendCode("            <a href=\"./index.php?action="+ucfirst(mModel.Name)+"View&amp;"+mModel.PrimaryKeys[0]+"=<{$obj->getShow('"+mModel.PrimaryKeys[0]+"')}>\"><img src=\"<{\"icons/view.gif\"|theme}>\" alt=\"<{$smarty.const._VIEW}>\" title=\"<{$smarty.const._VIEW}>\" /></a>");
				mFile.AppendCode("            <a href=\"./index.php?action="+ucfirst(mModel.Name)+"Edit&amp;"+mModel.PrimaryKeys[0]+"=<{$obj->getShow('"+mModel.PrimaryKeys[0]+"')}>\"><img src=\"<{\"icons/edit.gif\"|theme}>\" alt=\"<{$smarty.const._EDIT}>\" title=\"<{$smarty.const._EDIT}>\" /></a>");
				mFile.AppendCode("            <a href=\"./index.php?action="+ucfirst(mModel.Name)+"Delete&amp;"+mModel.PrimaryKeys[0]+"=<{$obj->getShow('"+mModel.PrimaryKeys[0]+"')}>\"><img src=\"<{\"icons/delete.gif\"|theme}>\" alt=\"<{$smarty.const._DELETE}>\" title=\"<{$smarty.const._DELETE}>\" /></a>");				
			} else {
				mFile.AppendCode("            <a href=\"./index.php?action="+ucfirst(mModel.Name)+"View&amp;"+mModel.PrimaryKeys[0]+"=<{$obj->getShow('"+mModel.PrimaryKeys[0]+"')}>\"><{$smarty.const._VIEW}></a>");
				mFile.AppendCode("            <a href=\"./index.php?action="+ucfirst(mModel.Name)+"Edit&amp;"+mModel.PrimaryKeys[0]+"=<{$obj->getShow('"+mModel.PrimaryKeys[0]+"')}>\"><{$smarty.const._EDIT}></a>");
				mFile.AppendCode("            <a href=\"./index.php?action="+ucfirst(mModel.Name)+"Delete&amp;"+mModel.PrimaryKeys[0]+"=<{$obj->getShow('"+mModel.PrimaryKeys[0]+"')}>\"><{$smarty.const._DELETE}></a>");
			}
			
			mFile.AppendCode("          </td>");
			mFile.AppendCode("        </tr>");
			mFile.AppendCode("      <{/foreach}>");
			mFile.AppendCode("    </tbody>");
			mFile.AppendCode("  </table>");
			mFile.AppendCode("  <div class=\"pagenavi\"><{xoops_pagenavi pagenavi=$pageNavi}></div>");
			mFile.AppendCode("<{/if}>");
		}
		
		
	}
}
